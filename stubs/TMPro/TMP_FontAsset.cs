// Stand-in for TextMesh Pro (TMPro): a font asset, an asset with no content here.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
