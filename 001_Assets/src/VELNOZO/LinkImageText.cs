/*
 * Text subclass whose shared regex captures an anchor tag's href, optional name and inner text.
 */
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class LinkImageText : Text
{
    public static readonly Regex s_HrefRegex = new Regex(@"<a href=([^>\n\s]+)(?:\s+name=([^>\n]*?))?>(.*?)</a>", RegexOptions.Singleline);
}
