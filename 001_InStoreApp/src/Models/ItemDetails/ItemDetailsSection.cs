/*
 * Names each item details field and the sections that group those fields.
 */
namespace InStoreApp.Models.ItemDetails;

/// <summary>
/// Fields run from identifiers and names through stock, prices, supplier contact and purchasing
/// values, and their order here sets their integer values.
/// </summary>
public enum ItemDetailsField
{
    General,
    GTIN,
    SKU,
    SalesCode,
    Name,
    Size,
    Color,
    Brand,
    ItemNumber,
    ItemGroupName,
    SalesUnit,
    Department,
    SubstitutionItem,
    Stock,
    ShelfLocation,
    AvailableStock,
    StockStatusInOtherStores,
    SeasonalStorage,
    LatestStocktaking,
    OrdinaryPrice,
    CostPrice,
    PromotionPrice,
    MemberPrice,
    MixOffers,
    SupplierName,
    LeadTime,
    Address,
    PhoneNumber,
    Email,
    CanBeOrdered,
    OrderPointValid,
    OrderPointMin,
    OrderPointMax,
    AutoReplenishment,
    IsBundleItem,
    IsOrderingBlocked,
    PackageCode,
    ConsumerUnitItem,
    ConsumerUnitQuantity,
    CanBreakBulk,
}

/// <summary>
/// General exists in both enums, but ItemDetailsSection.General and ItemDetailsField.General are
/// separate values of different types.
/// </summary>
public enum ItemDetailsSection
{
    General,
    Item,
    Stock,
    Prices,
    Supplier,
    Purchasing,
    StoreLocalValues,
}
