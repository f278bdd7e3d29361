/*
 * A MAUI view that shows one string-typed item-details field, whose data arrives through a
 * bindable property set from markup or code.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class ItemDetailsFieldOnlyValueString : BaseItemDetailsFieldView
{
	public ItemDetailsFieldOnlyValueString()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Two-way by default, so changes made through this view flow back to the bound source.
	/// </summary>
	public static readonly BindableProperty FieldDataProperty =
		BindableProperty.Create(nameof(FieldData), typeof(Models.ItemDetails.ItemDetailsFieldData<string>), typeof(ItemDetailsFieldStringView), null, BindingMode.TwoWay);

	/// <summary>
	/// Stored in FieldDataProperty, so bindings and direct assignment read and write the same
	/// value.
	/// </summary>
	public new Models.ItemDetails.ItemDetailsFieldData<string> FieldData
	{
		get => (Models.ItemDetails.ItemDetailsFieldData<string>)GetValue(FieldDataProperty);
		set => SetValue(FieldDataProperty, value);
	}
}
