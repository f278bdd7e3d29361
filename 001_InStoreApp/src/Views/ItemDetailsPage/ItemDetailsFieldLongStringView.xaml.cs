/*
 * Defines a MAUI view for an item-details field whose data is a two-line section model, exposed
 * through a bindable FieldData property for use by its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class ItemDetailsFieldLongStringView : BaseItemDetailsFieldView
{
    /// <summary>
    /// Two-way is the default binding mode, so a binding with no mode also writes changes back to
    /// its source; no validation or change callbacks are registered.
    /// </summary>
    public static readonly global::Microsoft.Maui.Controls.BindableProperty FieldDataProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FieldData", typeof(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ItemDetails.TwoLineSectionModel>), typeof(global::InStoreApp.Views.ItemDetailsPage.ItemDetailsFieldLongStringView), (object)default(global::InStoreApp.Models.ItemDetails.ItemDetailsFieldData<global::InStoreApp.Models.ItemDetails.TwoLineSectionModel>), global::Microsoft.Maui.Controls.BindingMode.TwoWay, null, null, null, null, null);
    public InStoreApp.Models.ItemDetails.ItemDetailsFieldData<InStoreApp.Models.ItemDetails.TwoLineSectionModel> FieldData {
		get => (InStoreApp.Models.ItemDetails.ItemDetailsFieldData<InStoreApp.Models.ItemDetails.TwoLineSectionModel>)base.GetValue(ItemDetailsFieldLongStringView.FieldDataProperty);
		set => base.SetValue(ItemDetailsFieldLongStringView.FieldDataProperty, value);
    }

    public ItemDetailsFieldLongStringView()
    {
        // Builds the elements declared in the paired XAML file.
        InitializeComponent();
    }
}
