/*
 * A view whose bindable Lines property holds cart lines; assigning a new list makes its template
 * selector reset.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using Microsoft.Maui.Layouts;
using InStoreApp.Models.Cart;


namespace InStoreApp.Views.TransactionViews;

public partial class CartLinesCollection : ContentView
{
    public static readonly BindableProperty LinesProperty = BindableProperty.Create(nameof(Lines), typeof(IList<CartLineModel>), typeof(CartLinesCollection), null, propertyChanged: Lines_PropertyChanged);

    public IList<CartLineModel> Lines
    {
        get => (IList<CartLineModel>)GetValue(LinesProperty);
        set => SetValue(LinesProperty, value);
    }

    public CartLinesCollection()
	{
		InitializeComponent();
    }

    /// <summary>
    /// Runs when Lines is assigned a different value, not when the same list is edited in place;
    /// the null checks skip the reset when the selector is absent.
    /// </summary>
    private static void Lines_PropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as CartLinesCollection)?.CartLineDataTemplateSelector?.ResetItems();
    }

}
