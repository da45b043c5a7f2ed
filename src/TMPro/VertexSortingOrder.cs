/*
 * Vertex ordering choices: normal, reversed, or by depth.
 */
namespace TMPro
{
	public enum VertexSortingOrder
	{
		Normal,
		Reverse,
		Depth
	}
}
