/*
 * Locates a tag attribute by its name hash and its value's type, start, decimal position, length
 * and hash.
 */
namespace TMPro
{
	public struct XML_TagAttribute
	{
		public int nameHashCode;
		public TagType valueType;
		public int valueStartIndex;
		public int valueDecimalIndex;
		public int valueLength;
		public int valueHashCode;
    }
}
