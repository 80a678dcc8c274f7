using System.Text.RegularExpressions;
using UnityEngine.UI;

// Chat text with hyperlinks: <a href=which name=name>args</a> (group 1: which, group 2: name, group 3: args).
public class LinkImageText : Text
{
    public static readonly Regex s_HrefRegex = new Regex(@"<a href=([^>\n\s]+)(?:\s+name=([^>\n]*?))?>(.*?)</a>", RegexOptions.Singleline);
}
