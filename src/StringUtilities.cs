using System;

public static class StringUtilities
{
    private static char[] AlphaNumericCharacters = {
        'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm',
        'n', 'ñ', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z',
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
    };

    /// <summary>
    /// Returns UtcNow's 64-bit binary value as decimal text between the prefix and the postfix. Calls
    /// within the same tick give equal strings.
    /// </summary>
    public static string GetUniqueId(string prefix, string postfix)
    {
        long binaryDate = DateTime.UtcNow.ToBinary();
        return prefix + binaryDate.ToString() + postfix;
    }
}
