/*
 * Collects the names DataWedge uses in its intents and turns the label-type string of a scan into
 * the app's ScanLabelType. The profile and action names are writable static fields, while the
 * remaining keys and command values are compile-time constants.
 */
using InStoreApp.Infrastructure.Scanner;

namespace InStoreApp.Platforms.Android.Scanner.DataWedge;

public static class DataWedgeConstants
{
    /// <summary>
    /// Unlike the constants below, these are writable statics, so they can be reassigned at runtime
    /// and readers get whatever value is current.
    /// </summary>
    public static string ScannerProfileName = "default";
    public static string ScannerActionName = "com.default.action.dw";

    /// <summary>
    /// Extra keys of a DataWedge scan intent: Type carries a label-type string of the kind
    /// ParseScanLabelType accepts, and Data carries the decoded text.
    /// </summary>
    public const string Type = "com.symbol.datawedge.label_type";
    public const string Data = "com.symbol.datawedge.data_string";
    /// <summary>
    /// Value used with the DataWedge API action to send a profile configuration.
    /// </summary>
    public const string SetConfigCommand = "SET_CONFIG";
    /// <summary>
    /// Action of intents that carry commands to DataWedge, while ScannerInputPlugin is the extra
    /// key whose value is one of the two plugin commands below.
    /// </summary>
    public const string Action = "com.symbol.datawedge.api.ACTION";
    public const string ScannerInputPlugin = "com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN";
    /// <summary>
    /// The app-side names suspend and resume map onto DataWedge's disable and enable plugin
    /// commands.
    /// </summary>
    public const string SuspendScanner = "DISABLE_PLUGIN";
    public const string ResumeScanner = "ENABLE_PLUGIN";

    /// <summary>
    /// Matches the exact, case-sensitive string. "LABEL-TYPE-EAN13" gives EAN13, while
    /// "label-type-ean13", an unknown type or null all fall through to UNDEFINED instead of
    /// throwing. Any DataWedge type without an arm here is reported as UNDEFINED.
    /// </summary>
    public static ScanLabelType ParseScanLabelType(string type)
    {
        // Each arm compares the whole string. MULTICODE-DATA-FORMAT is listed without the
        // LABEL-TYPE- prefix, and the explicit UNDEFINED arm gives the same result as the discard.
        return type switch
        {
            "LABEL-TYPE-CODE39" => ScanLabelType.CODE39,
            "LABEL-TYPE-CODABAR" => ScanLabelType.CODABAR,
            "LABEL-TYPE-CODE128" => ScanLabelType.CODE128,
            "LABEL-TYPE-D2OF5" => ScanLabelType.D2OF5,
            "LABEL-TYPE-IATA2OF5" => ScanLabelType.IATA2OF5,
            "LABEL-TYPE-I2OF5" => ScanLabelType.I2OF5,
            "LABEL-TYPE-CODE93" => ScanLabelType.CODE93,
            "LABEL-TYPE-UPCA" => ScanLabelType.UPCA,
            "LABEL-TYPE-UPCE0" => ScanLabelType.UPCE0,
            "LABEL-TYPE-UPCE1" => ScanLabelType.UPCE1,
            "LABEL-TYPE-EAN8" => ScanLabelType.EAN8,
            "LABEL-TYPE-EAN13" => ScanLabelType.EAN13,
            "LABEL-TYPE-MSI" => ScanLabelType.MSI,
            "LABEL-TYPE-EAN128" => ScanLabelType.EAN128,

            "LABEL-TYPE-TRIOPTIC39" => ScanLabelType.TRIOPTIC39,
            "LABEL-TYPE-BOOKLAND" => ScanLabelType.BOOKLAND,
            "LABEL-TYPE-COUPON" => ScanLabelType.COUPON,
            "LABEL-TYPE-DATABAR-COUPON" => ScanLabelType.DATABARCOUPON,
            "LABEL-TYPE-ISBT128" => ScanLabelType.ISBT128,
            "LABEL-TYPE-CODE32" => ScanLabelType.CODE32,

            "LABEL-TYPE-PDF417" => ScanLabelType.PDF417,
            "LABEL-TYPE-MICROPDF" => ScanLabelType.MICROPDF,
            "LABEL-TYPE-TLC39" => ScanLabelType.TLC39,
            "LABEL-TYPE-CODE11" => ScanLabelType.CODE11,
            "LABEL-TYPE-MAXICODE" => ScanLabelType.MAXICODE,
            "LABEL-TYPE-DATAMATRIX" => ScanLabelType.DATAMATRIX,
            "LABEL-TYPE-QRCODE" => ScanLabelType.QRCODE,

            "LABEL-TYPE-GS1-DATABAR" => ScanLabelType.GS1DATABAR,
            "LABEL-TYPE-GS1-DATABAR-LIM" => ScanLabelType.GS1DATABARLIM,
            "LABEL-TYPE-GS1-DATABAR-EXP" => ScanLabelType.GS1DATABAREXP,

            "LABEL-TYPE-USPOSTNET" => ScanLabelType.USPOSTNET,
            "LABEL-TYPE-USPLANET" => ScanLabelType.USPLANET,
            "LABEL-TYPE-UKPOSTAL" => ScanLabelType.UKPOSTAL,
            "LABEL-TYPE-JAPPOSTAL" => ScanLabelType.JAPPOSTAL,
            "LABEL-TYPE-AUSPOSTAL" => ScanLabelType.AUSPOSTAL,
            "LABEL-TYPE-DUTCHPOSTAL" => ScanLabelType.DUTCHPOSTAL,
            "LABEL-TYPE-FINNISHPOSTAL-4S" => ScanLabelType.FINNISHPOSTAL4S,
            "LABEL-TYPE-CANPOSTAL" => ScanLabelType.CANPOSTAL,

            "LABEL-TYPE-CHINESE-2OF5" => ScanLabelType.CHINESE2OF5,
            "LABEL-TYPE-AZTEC" => ScanLabelType.AZTEC,
            "LABEL-TYPE-MICROQR" => ScanLabelType.MICROQR,

            "LABEL-TYPE-US4STATE" => ScanLabelType.US4STATE,
            "LABEL-TYPE-US4STATE-FICS" => ScanLabelType.US4STATEFICS,

            "LABEL-TYPE-COMPOSITE-AB" => ScanLabelType.COMPOSITEAB,
            "LABEL-TYPE-COMPOSITE-C" => ScanLabelType.COMPOSITEC,

            "LABEL-TYPE-WEBCODE" => ScanLabelType.WEBCODE,
            "LABEL-TYPE-SIGNATURE" => ScanLabelType.SIGNATURE,
            "LABEL-TYPE-KOREAN-3OF5" => ScanLabelType.KOREAN3OF5,
            "LABEL-TYPE-MATRIX-2OF5" => ScanLabelType.MATRIX2OF5,
            "LABEL-TYPE-OCR" => ScanLabelType.OCR,
            "LABEL-TYPE-HANXIN" => ScanLabelType.HANXIN,
            "LABEL-TYPE-MAILMARK" => ScanLabelType.MAILMARK,

            "MULTICODE-DATA-FORMAT" => ScanLabelType.MULTICODEDATAFORMAT,

            "LABEL-TYPE-GS1-DATAMATRIX" => ScanLabelType.GS1DATAMATRIX,
            "LABEL-TYPE-GS1-QRCODE" => ScanLabelType.GS1QRCODE,
            "LABEL-TYPE-DOTCODE" => ScanLabelType.DOTCODE,
            "LABEL-TYPE-GRIDMATRIX" => ScanLabelType.GRIDMATRIX,
            "LABEL-TYPE-UNDEFINED" => ScanLabelType.UNDEFINED,

            _ => ScanLabelType.UNDEFINED
        };
    }
}
