/*
 * Code-behind for a view exposing a bindable list of PromotionHeaderandValues, so markup or a
 * parent page can pass promotion entries in.
 */
namespace InStoreApp.Views.PromotionDetailsSection;

using InStoreApp.Bottomsheets.PromotionPrice;

public partial class PromotionDetails
{
    /// <summary>
    /// No default value or change callback is given, so the list stays null until set, and editing
    /// items in the same list raises no change.
    /// </summary>
    public static readonly BindableProperty PromotionItemDetailsProperty = 
        BindableProperty.Create(nameof(PromotionItemDetails), typeof(List<PromotionHeaderandValues>), typeof(PromotionDetails));

    public List<PromotionHeaderandValues> PromotionItemDetails
    {
        get => (List<PromotionHeaderandValues>)GetValue(PromotionItemDetailsProperty);
        set => SetValue(PromotionItemDetailsProperty, value);
    }

    public PromotionDetails()
    {
        InitializeComponent();
    }
}
