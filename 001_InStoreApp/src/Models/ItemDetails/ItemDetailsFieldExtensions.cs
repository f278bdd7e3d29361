/*
 * Extension methods on ItemDetailsField. A static table assigns each field to the details section
 * it appears under, and titles are looked up in the language service under a key built from the
 * field's enum name.
 */
using InStoreApp.Services.Language;

namespace InStoreApp.Models.ItemDetails;

public static class ItemDetailsFieldExtensions
{
    /// <summary>
    /// Field-to-section table. GetSection reads it with the indexer, so any field not listed here
    /// throws KeyNotFoundException, including a newly added enum member. New fields must be added
    /// here. No field in this table maps to StoreLocalValues.
    /// </summary>
    private static readonly Dictionary<ItemDetailsField, ItemDetailsSection> FieldSectionMapping = new()
    {
        // Item Section
        { ItemDetailsField.SKU, ItemDetailsSection.Item },
        { ItemDetailsField.GTIN, ItemDetailsSection.Item },
        { ItemDetailsField.ItemNumber, ItemDetailsSection.Item },
        { ItemDetailsField.SalesCode, ItemDetailsSection.Item },
        { ItemDetailsField.SalesUnit, ItemDetailsSection.Item },
        { ItemDetailsField.ItemGroupName, ItemDetailsSection.Item },
        { ItemDetailsField.Department, ItemDetailsSection.Item },
        { ItemDetailsField.SubstitutionItem, ItemDetailsSection.Item },
        { ItemDetailsField.Brand, ItemDetailsSection.Item },
        
        // Stock Section
        { ItemDetailsField.Stock, ItemDetailsSection.Stock },
        { ItemDetailsField.AvailableStock, ItemDetailsSection.Stock },
        { ItemDetailsField.ShelfLocation, ItemDetailsSection.Stock },
        { ItemDetailsField.StockStatusInOtherStores, ItemDetailsSection.Stock },
        { ItemDetailsField.SeasonalStorage, ItemDetailsSection.Stock },
        { ItemDetailsField.LatestStocktaking, ItemDetailsSection.Stock },
        
        // Prices Section
        { ItemDetailsField.OrdinaryPrice, ItemDetailsSection.Prices },
        { ItemDetailsField.CostPrice, ItemDetailsSection.Prices },
        { ItemDetailsField.PromotionPrice, ItemDetailsSection.Prices },
        { ItemDetailsField.MemberPrice, ItemDetailsSection.Prices },
        { ItemDetailsField.MixOffers, ItemDetailsSection.Prices },
        
        // Supplier Section
        { ItemDetailsField.SupplierName, ItemDetailsSection.Supplier },
        { ItemDetailsField.LeadTime, ItemDetailsSection.Supplier },
        { ItemDetailsField.Address, ItemDetailsSection.Supplier },
        { ItemDetailsField.PhoneNumber, ItemDetailsSection.Supplier },
        { ItemDetailsField.Email, ItemDetailsSection.Supplier },
        
        // Purchasing Section
        { ItemDetailsField.CanBeOrdered, ItemDetailsSection.Purchasing },
        { ItemDetailsField.PackageCode, ItemDetailsSection.Purchasing },
        { ItemDetailsField.AutoReplenishment, ItemDetailsSection.Purchasing },
        { ItemDetailsField.IsBundleItem, ItemDetailsSection.Purchasing },
        { ItemDetailsField.OrderPointValid, ItemDetailsSection.Purchasing },
        { ItemDetailsField.OrderPointMin, ItemDetailsSection.Purchasing },
        { ItemDetailsField.OrderPointMax, ItemDetailsSection.Purchasing },
        { ItemDetailsField.ConsumerUnitItem, ItemDetailsSection.Purchasing },
        { ItemDetailsField.ConsumerUnitQuantity, ItemDetailsSection.Purchasing },
        { ItemDetailsField.CanBreakBulk, ItemDetailsSection.Purchasing },
    };
    
    /// <summary>
    /// Plain table lookup; for example, ItemDetailsField.LeadTime returns
    /// ItemDetailsSection.Supplier.
    /// </summary>
    public static ItemDetailsSection GetSection(this ItemDetailsField field)
        => FieldSectionMapping[field];
    
    /// <summary>
    /// The key is "ItemDetailsField_" followed by the enum name, so Brand looks up
    /// "ItemDetailsField_Brand". A null result becomes an empty string.
    /// </summary>
    public static string GetLocalizedTitle(this ItemDetailsField field)
        => LanguageService.Instance[$"ItemDetailsField_{field}"] ?? string.Empty;
}
