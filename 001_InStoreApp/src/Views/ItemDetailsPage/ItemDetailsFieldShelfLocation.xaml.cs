/*
 * A MAUI view for one item-details field whose value is an
 * ItemDetailsFieldData<ShelfLocationModel>, held in the bindable FieldData property; the
 * constructor builds the XAML layout.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Views.ItemDetailsPage;
public partial class ItemDetailsFieldShelfLocation : global::InStoreApp.Views.ItemDetailsPage.BaseItemDetailsFieldView
{
	/// <summary>
	/// Registered under the name "FieldData" with OneWay as the default binding mode and a null
	/// default value, and no validation, coercion or change callbacks, so a new value is only
	/// stored.
	/// </summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty FieldDataProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FieldData", typeof(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ShelfLocation.ShelfLocationModel>), typeof(global::InStoreApp.Views.ItemDetailsPage.ItemDetailsFieldShelfLocation), default(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ShelfLocation.ShelfLocationModel>), global::Microsoft.Maui.Controls.BindingMode.OneWay, default(global::Microsoft.Maui.Controls.BindableProperty.ValidateValueDelegate), default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangedDelegate), default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangingDelegate), default(global::Microsoft.Maui.Controls.BindableProperty.CoerceValueDelegate), default(global::Microsoft.Maui.Controls.BindableProperty.CreateDefaultValueDelegate));
	public global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ShelfLocation.ShelfLocationModel> FieldData
	{
		// Reads from the bindable property store, so the getter sees values from bindings and from
		// the setter alike; it returns null until a value is set.
		get => (global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<InStoreApp.Models.ShelfLocation.ShelfLocationModel>)GetValue(ItemDetailsFieldShelfLocation.FieldDataProperty);
		set => SetValue(ItemDetailsFieldShelfLocation.FieldDataProperty, value);
	}

	public ItemDetailsFieldShelfLocation()
	{
		// Builds the controls declared in the paired XAML before the view is used.
		InitializeComponent();
	}
}
