/*
 * Render or not; Render is 255, with all eight low bits set.
 */
namespace TMPro
{
	public enum TextRenderFlags
	{
		DontRender,
		Render = 255
	}
}
