/*
 * Tests an address against a fixed pattern: a local part, an at sign, then either dotted name
 * labels or a bracketed numeric prefix, and a short letter or digit suffix.
 */
using System.Text.RegularExpressions;
public class RegexUtils
{
    public static bool IsValidEmail(string inputEmail)
    {
        string strRegex =
            @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
            @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
            @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
        if (new Regex(strRegex).IsMatch(inputEmail))
            return (true);
        else
            return (false);
    }
}
