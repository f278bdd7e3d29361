/*
 * Matches an item identifier against a scanned string or against another identifier, checking
 * Gtin, Sku, ItemNumber and SalesCode in turn and stopping at the first hit.
 */
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Infrastructure;

public static class ItemIdentifiersHelper
{
    /// <summary>
    /// True when the string equals any non-empty field of the current identifier, so a string that
    /// equals either the Sku or the Gtin both count.
    /// </summary>
    public static bool ContainsIdentifier(this ItemIdentifier currentIdentifier, string itemIdentifier)
    {
        return IsNotEmptyAndEquals(currentIdentifier.Gtin, itemIdentifier) ||
               IsNotEmptyAndEquals(currentIdentifier.Sku, itemIdentifier) ||
               IsNotEmptyAndEquals(currentIdentifier.ItemNumber, itemIdentifier) ||
               IsNotEmptyAndEquals(currentIdentifier.SalesCode, itemIdentifier);
    }

    /// <summary>
    /// Fields are compared pairwise only: the other identifier's Sku is never checked against this
    /// Gtin, but equal Sku values match even when the Gtins differ.
    /// </summary>
    public static bool ContainsIdentifier(this ItemIdentifier currentIdentifier, ItemIdentifier itemIdentifier)
    {
        return IsNotEmptyAndEquals(currentIdentifier.Gtin, itemIdentifier.Gtin) ||
               IsNotEmptyAndEquals(currentIdentifier.Sku, itemIdentifier.Sku) ||
               IsNotEmptyAndEquals(currentIdentifier.ItemNumber, itemIdentifier.ItemNumber) ||
               IsNotEmptyAndEquals(currentIdentifier.SalesCode, itemIdentifier.SalesCode);
    }

    private static bool IsNotEmptyAndEquals(string? str1, string? str2)
    {
        // Ordinal, case-sensitive comparison; an empty or null current field is skipped, so two
        // blank fields never count as a match.
        return !string.IsNullOrEmpty(str1) && string.Equals(str1, str2);
    }
}
