/*
 * Extension helpers that replace the first or last occurrence of a substring, plus a check for
 * text that contains a web scheme prefix.
 */
using UnityEngine;

public static class StringHelper
{
	public static string ReplaceFirst(this string p_text, string p_oldText, string p_newText)
	{
		try
		{
			// Set values to prevent an null exception
			p_oldText = p_oldText != null ? p_oldText : string.Empty;
			p_newText = p_newText != null ? p_newText : string.Empty;
			p_text = p_text != null ? p_text : string.Empty;

			// Null arguments have been turned into empty strings, and an empty search text counts
			// as not found, so the input comes back unchanged.
			int firstScanPosition = string.IsNullOrEmpty(p_oldText) ? -1 : p_text.IndexOf(p_oldText);
			if(firstScanPosition < 0) // oldText not found in string
				return p_text;

			// For example, replacing "-" with "+" in "a-b-c" gives "a+b-c", while ReplaceLast on
			// the same input gives "a-b+c".
			return p_text.Substring(0, firstScanPosition) + p_newText + p_text.Substring(firstScanPosition + p_oldText.Length);
		}
		catch
		{

		}
		// This is reached only when an exception was swallowed, and the text is returned without
		// replacement.
		return p_text;
	}

	public static string ReplaceLast(this string p_text, string p_oldText, string p_newText)
	{
		try
		{
			// Set values to prevent an null exception
			p_oldText = p_oldText != null ? p_oldText : string.Empty;
			p_newText = p_newText != null ? p_newText : string.Empty;
			p_text = p_text != null ? p_text : string.Empty;

			int lastScanPosition = string.IsNullOrEmpty(p_oldText) ? -1 : p_text.LastIndexOf(p_oldText);
			if(lastScanPosition < 0)
				return p_text;

			return p_text.Remove(lastScanPosition, p_oldText.Length).Insert(lastScanPosition, p_newText);
		}
		catch
		{

		}
		return p_text;
	}

	public static bool IsUrl(string p_string)
	{
		if(!string.IsNullOrEmpty(p_string))
		{
			string tmpString = p_string.ToLower();
			// The scheme can appear anywhere in the text and in any case, because the text is
			// lowercased and then searched rather than matched as a prefix.
			if(tmpString.Contains("http://") || tmpString.Contains("https://"))
				return true;
		}
		return false;
	}
}
