/*
 * Names the two units a masking offset can be given in: percentage or pixels.
 */
namespace TMPro
{
	public enum MaskingOffsetMode
	{
		Percentage,
		Pixel
	}
}
