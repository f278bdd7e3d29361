/*
 * Defines a view whose bindable FieldData property carries one string-valued item details field,
 * so a page can bind that field through the MAUI property system.
 */
using InStoreApp.Models.ItemDetails;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class ItemDetailsFieldStringView : BaseItemDetailsFieldView
{
    /// <summary>
    /// No default value is given, so FieldData reads null until a binding or setter assigns it.
    /// </summary>
    public static readonly BindableProperty FieldDataProperty = BindableProperty.Create(
        "FieldData",
        typeof(ItemDetailsFieldData<string?>),
        typeof(ItemDetailsFieldStringView));
    
    public ItemDetailsFieldData<string?> FieldData
    {
        get => (ItemDetailsFieldData<string?>)GetValue(FieldDataProperty);
        set => SetValue(FieldDataProperty, value);
    }
    
    public ItemDetailsFieldStringView()
	{
		InitializeComponent();
	}
}
