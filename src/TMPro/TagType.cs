/*
 * Kinds of tag value, numbered 0, 1, 2 and 4 so each non-zero value is a distinct bit.
 */
namespace TMPro
{
	public enum TagType
	{
		None = 0,
		NumericalValue = 1,
		StringValue = 2,
		ColorValue = 4
	}
}
