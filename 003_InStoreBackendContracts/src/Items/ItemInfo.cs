/*
 * Catalogue classification for an item. It may point to a substitute Item.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.Items;

public class ItemInfo
{
    public UnitOfMeasure UnitOfMeasure { get; set; }
    public string? ItemGroupName { get; set; }
    public string? Department { get; set; }
    public Item? SubstitutionItem { get; set; }
}
