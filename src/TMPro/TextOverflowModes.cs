/*
 * Six ways to treat text that does not fit, from plain overflow to paging.
 */
namespace TMPro
{
	public enum TextOverflowModes
	{
		Overflow,
		Ellipsis,
		Masking,
		Truncate,
		ScrollRect,
		Page
	}
}
