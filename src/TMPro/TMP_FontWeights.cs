/*
 * Holds a regular and an italic font asset as one serializable pair.
 */
using System;
namespace TMPro
{
	[Serializable]
	public struct TMP_FontWeights
	{
		public TMP_FontAsset regularTypeface;
		public TMP_FontAsset italicTypeface;
    }
}
