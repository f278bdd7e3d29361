/*
 * Wraps a backend storage category with a localized display name and a color used to show it.
 */
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Storages;

namespace InStoreApp.Models.Shipment.Storages;

public class StorageCategoryModel
{
    public StorageCategoryModel(StorageCategory storageCategory)
    {
        StorageCategory = storageCategory;

        // The label comes from the language service under the key StorageCategory_ followed by the
        // enum name, for example StorageCategory_Returns.
        Name = LanguageService.Instance[$"StorageCategory_{storageCategory}"];

        // Unknown shows red, and any unlisted category shows gray.
        Color = storageCategory switch
        {
            StorageCategory.Returns => AppColors.InformationDefault,
            StorageCategory.Unknown => Colors.Red,
            _ => Colors.Gray,
        };
    }

    public StorageCategory StorageCategory { get; set; }

    public string Name { get; set; }

    public Color Color { get; set; }
}
