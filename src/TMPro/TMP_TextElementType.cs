/*
 * Tells whether a text element is a character or a sprite.
 */
namespace TMPro
{
	public enum TMP_TextElementType
	{
		Character,
		Sprite
	}
}
