using InStoreApp.Resources.Styles;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Storages;

namespace InStoreApp.Models.Shipment.Storages;

public class StorageCategoryModel
{
    public StorageCategoryModel(StorageCategory storageCategory)
    {
        StorageCategory = storageCategory;

        // The resource key is built from the enum name, so renaming a member needs a matching
        // StorageCategory_ entry.
        Name = LanguageService.Instance[$"StorageCategory_{storageCategory}"];

        // Damaged, Reserved and None share red, and any unlisted category shows gray.
        Color = storageCategory switch
        {
            StorageCategory.Damaged => Colors.Red,
            StorageCategory.Faulty => AppColors.DiscoverDefault,
            StorageCategory.Return => AppColors.InformationDefault,
            StorageCategory.Cleaning => AppColors.BorderDefaultDark,
            StorageCategory.Reserved => Colors.Red,
            StorageCategory.None => Colors.Red,
            _ => Colors.Gray,
        };
    }

    public StorageCategory StorageCategory { get; set; }

    public string Name { get; set; }

    public Color Color { get; set; }
}
