/*
 * Units a tag value can be given in: pixels, font units or percentage.
 */
namespace TMPro
{
	public enum TagUnits
	{
		Pixels,
		FontUnits,
		Percentage
	}
}
