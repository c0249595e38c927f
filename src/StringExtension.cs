/*
 * String helpers for splitting text into lines and formatting whole numbers.
 */
using System.Collections.Generic;
using System.IO;

public static class StringExtension {
    /// <summary>
    /// String the lines.
    /// </summary>
    /// <returns>The lines.</returns>
    /// <param name="self">Self.</param>
    public static string[] SplitLines (this string self)
    {
        StringReader sr = new StringReader (self);
        List<string> lines = new List<string> ();

        string line = string.Empty;
        // ReadLine handles \n, \r and \r\n endings; empty lines are dropped, so "a\n\nb" gives two
        // entries.
        while ((line = sr.ReadLine ()) != null) {
            if (!string.IsNullOrEmpty (line)) {
                lines.Add (line);
            }
        }

        return lines.ToArray ();
    }

    public static string ToCurrency(this int self) {
        // "N0" uses culture group separators and no decimals: 1234567 gives "1,234,567" under
        // en-US.
        return self.ToString("N0");
    }

}
