/*
 * Chooses a template per bound cart line, mapping item and storage line models to the two settable
 * templates.
 */
using InStoreApp.Models.Cart;

namespace InStoreApp.Views.TransactionViews;
public class CartLineTemplateSelector : DataTemplateSelector
{
    public DataTemplate? ItemCartLineTemplate { get; set; }
    public DataTemplate? StorageCartLineTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // Any other object falls back to the item template.
        return item switch
        {
            ItemCartLineModel => ItemCartLineTemplate,
            StorageCartLineModel => StorageCartLineTemplate,
            _ => ItemCartLineTemplate
        };
    }
}
