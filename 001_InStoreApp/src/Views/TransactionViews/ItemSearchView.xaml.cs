/*
 * Wraps a content view with a bindable boolean that bindings and styles can target, and turns that
 * flag on once the markup is loaded.
 */
using InStoreApp.Models.Item;
using System.Diagnostics.CodeAnalysis;

namespace InStoreApp.Views.TransactionViews;

public partial class ItemSearchView : ContentView
{
    /// <summary>
    /// Create gets no default value here, so the property starts as false.
    /// </summary>
    public static readonly BindableProperty IsArrowVisibleProperty =
        BindableProperty.Create(nameof(IsArrowVisible), typeof(bool), typeof(ItemSearchView));
    public bool IsArrowVisible
    {
        get => (bool)GetValue(IsArrowVisibleProperty);
        set => SetValue(IsArrowVisibleProperty, value);
    }

    public ItemSearchView()
	{        
        InitializeComponent();
        // Setting this after InitializeComponent makes true the default, and a value a consumer
        // assigns or binds later still overrides it.
        IsArrowVisible = true;
    }
}
