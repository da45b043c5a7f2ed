/*
 * Records a page's first and last character indices and its vertical metrics.
 */
namespace TMPro
{
	public struct TMP_PageInfo
	{
		public int firstCharacterIndex;
		public int lastCharacterIndex;
		public float ascender;
		public float baseLine;
		public float descender;
	}
}
