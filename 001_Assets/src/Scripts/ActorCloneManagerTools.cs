/*
 * Turns a byte count into a short text such as "1.5 K", using binary units and one decimal place.
 */
using ActorSystem;
using System;
using System.Text;
using UnityEngine;

public class ActorCloneManagerTools
{
    public const long KBSize = 1024;
    public const long MBSize = 1024 * 1024;
    /// <summary>
    /// 1024 * 1024 * 1024 is computed as an int; its value of 1073741824 still fits below
    /// int.MaxValue.
    /// </summary>
    public const long GBSize = 1024 * 1024 * 1024;

    /// <summary>
    /// Tests from the largest unit down and returns on the first unit the size reaches, so 1536
    /// gives "1.5 K", 1048575 rounds to "1024 K", and anything under 1024, negatives included, is
    /// printed as whole bytes.
    /// </summary>
    public static string FormatBytes(long size)
    {
        StringBuilder builder = new StringBuilder();

        if (size >= GBSize)
        {
            builder.Append(Math.Round(((double)size / GBSize), 1).ToString());
            builder.Append(" ");
            builder.Append("G");
            return builder.ToString();
        }

        if (size >= MBSize)
        {
            builder.Append(Math.Round(((double)size / MBSize), 1).ToString());
            builder.Append(" ");
            builder.Append("M");
            return builder.ToString();
        }

        if (size >= KBSize)
        {
            builder.Append(Math.Round(((double)size / KBSize), 1).ToString());
            builder.Append(" ");
            builder.Append("K");
            return builder.ToString();
        }

        builder.Append(size);
        builder.Append(" ");
        builder.Append("B");
        return builder.ToString();
    }
}
