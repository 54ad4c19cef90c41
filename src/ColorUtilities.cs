/*
 * Colour helpers: parse hex strings into Color, and set alpha to 0 or 1 while keeping the RGB
 * channels.
 */
using System.Globalization;
using UnityEngine;

public class ColorUtilities
{
    public static readonly Color TransparentWhite = new Color(1, 1, 1, 0);
    public static readonly Color TransparentBlack = new Color(0, 0, 0, 0);

    public static Color HexToColor(string hex)
    {
        // Each Replace removes its marker anywhere in the string, and at least six hex digits must
        // remain for the substrings below.
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);

        byte alpha = 255;
        byte red   = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte green = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte blue  = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

        // Alpha is read only when exactly eight digits remain, otherwise it stays 255; for example
        // "#FF8000" gives 255, 128, 0, 255.
        if (hex.Length == 8)
            alpha = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);

        // Color32 byte channels convert to Color channels in the 0 to 1 range.
        return new Color32(red, green, blue, alpha);
    }

    public static Color ToTransparent(Color color)
    {
        return new Color(color.r, color.g, color.b, 0);
    }

    public static Color ToOpaque(Color color)
    {
        return new Color(color.r, color.g, color.b, 1);
    }
}
