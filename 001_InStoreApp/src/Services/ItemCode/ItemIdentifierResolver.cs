/*
 * Turns raw scanner output into an item identifier. An absolute address of at most 256 characters
 * whose path is /{country}/p/{salesCode}, with country se, no or fi, yields the sales code. Any
 * other scan is returned unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace InStoreApp.Services.ItemCode;

public class ItemIdentifierResolver : IItemIdentifierResolver
{
    private const int MaxScanDataLength = 256;
    private static readonly List<string> AvailableCountryCodes = new(3)
    {
        "se", "no", "fi",
    };

    public string? ResolveFromScannedData(string scanData)
    {
        if (scanData is null)
        {
            return null;
        }

        if (ExtractSalesCodeFromUrl(scanData) is { } salesCode)
        {
            return salesCode;
        }

        return scanData;
    }

    public bool IsEComUrl(string scanCode, [NotNullWhen(true)] out string? salesCode)
    {
        salesCode = null;
        if (scanCode is null)
        {
            return false;
        }

        salesCode = ExtractSalesCodeFromUrl(scanCode);
        return salesCode is not null;
    }

    private static string? ExtractSalesCodeFromUrl(string scanCode)
    {
        if (scanCode.Length > MaxScanDataLength || !Uri.IsWellFormedUriString(scanCode, UriKind.Absolute))
        {
            return null;
        }

        var uri = new Uri(scanCode);
        // Example: the path "/se/p/12345" splits into "", "se", "p" and "12345". Skipping the
        // empty first part leaves three segments, so "12345" is returned. A trailing slash adds an
        // empty fourth segment and the scan is rejected.
        var uriSegments = uri.AbsolutePath.Split('/').Skip(1).ToArray();
        if (uriSegments.Length != 3 ||
            !AvailableCountryCodes.Contains(uriSegments[0], StringComparer.InvariantCultureIgnoreCase) ||
            !uriSegments[1].Equals("p", StringComparison.InvariantCultureIgnoreCase))
        {
            return null;
        }

        // Return last uri segment - the sales code
        return uriSegments.Last();
    }
}
