/*
 * Maps backend item info into the app's ItemInfo. A substitution item is converted through
 * ItemModel only when one is present.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreApp.Models.Item;

public class ItemInfo
{
    public UnitOfMeasure UnitOfMeasure { get; set; }
    public string Department { get; set; }
    public string GroupName { get; set; }
    public ItemModel SubstitutionItem { get; set; }

    public static ItemInfo FromBackendItem(InStoreBackend.Contracts.Items.ItemInfo? itemInfo)
    {
        if (itemInfo is not null)
        {
            var substitutionItem = itemInfo.SubstitutionItem != null
                ? ItemModel.FromBackendItem(itemInfo.SubstitutionItem)
                : null;

            return new ItemInfo
            {
                UnitOfMeasure = itemInfo.UnitOfMeasure,
                Department = itemInfo.Department!,
                GroupName = itemInfo.ItemGroupName!,
                SubstitutionItem = substitutionItem
            };
        }

        // A null input gives an empty object instead of null, so callers never receive null here.
        return new ItemInfo();
    }
}
