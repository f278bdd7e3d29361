/*
 * Stores the view's grouped field data, action command and action button flag through GetValue and
 * SetValue, so each can be set from bindings; the constructor only loads the view's markup.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Collections;
using InStoreApp.Models.ItemDetails;

namespace InStoreApp.Views.ItemDetailsPage;

public partial class ItemDetailsItemView : ContentView
{
    public ItemDetailsItemView() => InitializeComponent();

    /// <summary>
    /// Fields are grouped under their ItemDetailsSection keys.
    /// </summary>
    public ObservableGroupedCollection<ItemDetailsSection, BaseItemDetailsFieldData> FieldsData
    {
        get => (ObservableGroupedCollection<ItemDetailsSection, BaseItemDetailsFieldData>)GetValue(FieldsDataProperty);
        set => SetValue(FieldsDataProperty, value);
    }

    public ICommand ActionButtonCommand
    {
        get => (ICommand)GetValue(ActionButtonCommandProperty);
        set => SetValue(ActionButtonCommandProperty, value);
    }

    /// <summary>
    /// The getter unboxes the stored value, so a null stored under DisplayActionButtonProperty
    /// would throw on read.
    /// </summary>
    public bool DisplayActionButton
    {
        get => (bool)GetValue(DisplayActionButtonProperty);
        set => SetValue(DisplayActionButtonProperty, value);
    }
}
