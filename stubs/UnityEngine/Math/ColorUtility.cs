// Stand-in for Unity's UnityEngine.ColorUtility (engine not available here): called members only.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        static readonly Dictionary<string, Color32> sNamed = new Dictionary<string, Color32>
        {
            { "red", new Color32(255, 0, 0, 255) },
            { "cyan", new Color32(0, 255, 255, 255) },
            { "blue", new Color32(0, 0, 255, 255) },
            { "darkblue", new Color32(0, 0, 160, 255) },
            { "lightblue", new Color32(173, 216, 230, 255) },
            { "purple", new Color32(128, 0, 128, 255) },
            { "yellow", new Color32(255, 255, 0, 255) },
            { "lime", new Color32(0, 255, 0, 255) },
            { "fuchsia", new Color32(255, 0, 255, 255) },
            { "white", new Color32(255, 255, 255, 255) },
            { "silver", new Color32(192, 192, 192, 255) },
            { "grey", new Color32(128, 128, 128, 255) },
            { "black", new Color32(0, 0, 0, 255) },
            { "orange", new Color32(255, 165, 0, 255) },
            { "brown", new Color32(165, 42, 42, 255) },
            { "maroon", new Color32(128, 0, 0, 255) },
            { "green", new Color32(0, 128, 0, 255) },
            { "olive", new Color32(128, 128, 0, 255) },
            { "navy", new Color32(0, 0, 128, 255) },
            { "teal", new Color32(0, 128, 128, 255) },
            { "aqua", new Color32(0, 255, 255, 255) },
            { "magenta", new Color32(255, 0, 255, 255) },
        };

        // "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name, as rich text writes them.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString))
                return false;
            if (htmlString[0] != '#')
            {
                Color32 named;
                if (!sNamed.TryGetValue(htmlString.ToLowerInvariant(), out named))
                    return false;
                color = named;
                return true;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                char[] wide = new char[hex.Length * 2];
                for (int i = 0; i < hex.Length; ++i)
                {
                    wide[i * 2] = hex[i];
                    wide[i * 2 + 1] = hex[i];
                }
                hex = new string(wide);
            }
            if (hex.Length != 6 && hex.Length != 8)
                return false;
            uint value;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                return false;
            if (hex.Length == 6)
                value = (value << 8) | 0xFF;
            color = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
            return true;
        }
    }
}
