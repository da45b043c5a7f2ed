/*
 * Empty component added through its Add Component menu entry; it has no fields or behaviour.
 */
using UnityEngine;

namespace UnityToolbag {
	[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
	public class SortingLayerExposed : MonoBehaviour { }
	}
