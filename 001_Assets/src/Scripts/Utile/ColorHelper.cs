/*
 * Parses a "#RRGGBB" string into an opaque Color.
 */
using UnityEngine;

namespace Helpers
{
    public static class ColorHelper
    {
        public static Color HexToColor(string s)
        {
            Color color = new Color(0,0,0);
            // Any other length or leading character gives opaque black. E.g. "#FF8000" gives r 1,
            // g 128/255 ≈ 0.502 and b 0. Non-hex digits make int.Parse throw.
            if(s.Length == 7 && s.Substring(0,1)=="#")
            {
                int[] col = new int[3];
                col[0] = int.Parse(s.Substring(1,2), System.Globalization.NumberStyles.HexNumber); //hex keywoard
                col[1] = int.Parse(s.Substring(3,2), System.Globalization.NumberStyles.HexNumber);
                col[2] = int.Parse(s.Substring(5,2), System.Globalization.NumberStyles.HexNumber);

                color.r = col[0] / 255.0f;
                color.g = col[1] / 255.0f;
                color.b = col[2] / 255.0f;
            }
            return color;
        }
    }
}
