using System.Diagnostics.CodeAnalysis;
using InStoreApp.Models.ItemDetails;

namespace InStoreApp.Views.ItemDetailsPage;

/// <summary>
/// View to show a boolean field in item details.
/// </summary>
public partial class ItemDetailsFieldBoolView : BaseItemDetailsFieldView
{
    
    /// <summary>
    /// Gets or sets the field data to show in this view.
    /// </summary>
    public ItemDetailsFieldData<bool> FieldData
    {
        get => (ItemDetailsFieldData<bool>)GetValue(FieldDataProperty);
        // Setting this to null hides the whole row, because the grid's visibility is bound to
        // FieldData being non-null.
        set => SetValue(FieldDataProperty, value);
    }
    
    /// <summary>
    /// Backing bindable property for <see cref="FieldData"/>.
    /// </summary>
    public static readonly BindableProperty FieldDataProperty =
        BindableProperty.Create(nameof(FieldData), typeof(ItemDetailsFieldData<bool>), typeof(ItemDetailsFieldBoolView));

    /// <summary>
    /// Constructor.
    /// </summary>
    public ItemDetailsFieldBoolView()
    {
        // The XAML bindings use this view as their source by name, so they follow FieldData
        // whatever BindingContext holds.
        InitializeComponent();
    }
}
