// Stand-in for the ProCamera2D library (Com.LuisPedroFonseca.ProCamera2D): the numeric boundaries
// extension, a component the scripts only turn off and on; it holds no limits here.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
    }
}
