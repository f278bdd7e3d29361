/*
 * Translates the single-character codeId that Honeywell attaches to a scan into ScanLabelType by
 * dictionary lookup, with UNDEFINED for anything not listed.
 */
using InStoreApp.Infrastructure.Scanner;
using System.Collections.Generic;
using System;

namespace InStoreApp.Platforms.Android.Scanner.Honeywell;

public static class HoneywellSymbologyMapper
{
    /// <summary>
    /// Keys are case-sensitive, so "j" gives CODE128 while "J" gives JAPPOSTAL, and both "`" and
    /// "d" yield EAN13. The comparer is fixed to the invariant culture, so results do not change
    /// with the device locale. Only single characters are listed, so a longer code such as "jj"
    /// finds no entry.
    /// </summary>
    private static readonly Dictionary<string, ScanLabelType> SymbologyMapping =
        new(StringComparer.InvariantCulture)
        {
            { ".", ScanLabelType.DOTCODE },
            { ";", ScanLabelType.COUPON },
            { "<", ScanLabelType.CODE32 },
            { "=", ScanLabelType.TRIOPTIC39 },
            { "?", ScanLabelType.KOREAN3OF5 },
            { "`", ScanLabelType.EAN13 },
            { "|", ScanLabelType.MAILMARK },

            { "A", ScanLabelType.AUSPOSTAL },
            { "B", ScanLabelType.UKPOSTAL },
            { "C", ScanLabelType.CANPOSTAL },
            { "D", ScanLabelType.EAN8 },
            { "E", ScanLabelType.UPCE0 },
            { "H", ScanLabelType.HANXIN },
            { "I", ScanLabelType.EAN128 },
            { "J", ScanLabelType.JAPPOSTAL },
            { "L", ScanLabelType.USPLANET },
            { "M", ScanLabelType.US4STATE },
            { "N", ScanLabelType.US4STATEFICS },
            { "O", ScanLabelType.OCR },
            { "R", ScanLabelType.MICROPDF },
            { "T", ScanLabelType.TLC39 },
            { "X", ScanLabelType.GRIDMATRIX },

            { "a", ScanLabelType.CODABAR },
            { "b", ScanLabelType.CODE39 },
            { "c", ScanLabelType.UPCA },
            { "d", ScanLabelType.EAN13 },
            { "e", ScanLabelType.I2OF5 },
            { "f", ScanLabelType.D2OF5 },
            { "g", ScanLabelType.MSI },
            { "h", ScanLabelType.CODE11 },
            { "i", ScanLabelType.CODE93 },
            { "j", ScanLabelType.CODE128 },
            { "r", ScanLabelType.PDF417 },
            { "s", ScanLabelType.QRCODE },
            { "w", ScanLabelType.DATAMATRIX },
            { "x", ScanLabelType.MAXICODE },
            { "y", ScanLabelType.GS1DATABAR },
            { "z", ScanLabelType.AZTEC }
        };

    /// <summary>
    /// Null is answered before the lookup because Dictionary throws on a null key. Any code not
    /// listed, for example "k", returns UNDEFINED rather than throwing.
    /// </summary>
    public static ScanLabelType Map(string? symbologyCode)
    {
        if (symbologyCode is null)
            return ScanLabelType.UNDEFINED;

        return SymbologyMapping.GetValueOrDefault(
            symbologyCode,
            ScanLabelType.UNDEFINED);
    }
}
