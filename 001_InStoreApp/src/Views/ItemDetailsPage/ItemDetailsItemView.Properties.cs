/*
 * Declares the bindable properties through which a page supplies this view's grouped detail
 * fields, an action-button toggle and that button's command.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Collections;
using InStoreApp.Models.ItemDetails;
using InStoreBackend.Contracts.Items.Model;
using Microsoft.Maui.Layouts;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class ItemDetailsItemView
{
    /// <summary>
    /// Fields are grouped by item details section; no default is given, so the value starts null.
    /// </summary>
    public static readonly BindableProperty FieldsDataProperty =
        BindableProperty.Create(nameof(FieldsData), typeof(ObservableGroupedCollection<ItemDetailsSection, BaseItemDetailsFieldData>), typeof(ItemDetailsItemView));
    
    /// <summary>
    /// No default is given for this bool, so it starts false.
    /// </summary>
    public static readonly BindableProperty DisplayActionButtonProperty =
        BindableProperty.Create(nameof(DisplayActionButton), typeof(bool), typeof(ItemDetailsItemView));

    public static readonly BindableProperty ActionButtonCommandProperty =
        BindableProperty.Create(nameof(ActionButtonCommand), typeof(ICommand), typeof(ItemDetailsItemView));
}
