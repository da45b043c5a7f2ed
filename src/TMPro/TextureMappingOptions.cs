/*
 * Ways to stretch a texture over a character, line, paragraph or matching aspect.
 */
namespace TMPro
{
	public enum TextureMappingOptions
	{
		Character,
		Line,
		Paragraph,
		MatchAspect
	}
}
