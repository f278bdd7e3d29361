/*
 * Display helpers for a details section: an icon glyph, and a localized title keyed by the
 * section's name.
 */
namespace InStoreApp.Models.ItemDetails;

public static class ItemDetailsSectionExtensions
{
    /// <summary>
    /// Glyph code points for each listed section. Any other value gets the fallback glyph instead
    /// of throwing.
    /// </summary>
    public static string GetIcon(this ItemDetailsSection section) => section switch
    {
        ItemDetailsSection.Item => "\uF569",
        ItemDetailsSection.Stock => "\uE1BD",
        ItemDetailsSection.Prices => "\uEFB7",
        ItemDetailsSection.Supplier => "\uE558",
        ItemDetailsSection.Purchasing => "\uE39D",
        ItemDetailsSection.StoreLocalValues => "\uEA12",
        _ => "\uE421"
    };
    
    /// <summary>
    /// For example, Stock looks up "ItemDetailsSection_Stock"; a null result becomes an empty
    /// string.
    /// </summary>
    public static string GetLocalizedTitle(this ItemDetailsSection section)
        => InStoreApp.Services.Language.LanguageService.Instance[$"ItemDetailsSection_{section}"] ?? string.Empty;
}
