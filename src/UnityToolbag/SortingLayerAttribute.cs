/*
 * Empty PropertyAttribute that marks a field; it holds no data of its own.
 */
using UnityEngine;

namespace UnityToolbag {
	public class SortingLayerAttribute : PropertyAttribute { }
}
