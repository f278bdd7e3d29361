namespace InStoreApp.Bottomsheets.PromotionPrice;

/// <summary>
/// One row of a promotion's details: a title on the left and its value on the right. TextColor
/// left null keeps the label's default colour.
/// </summary>
public class PromotionHeaderandValues
{
    public string Title { get; set; } = string.Empty;
    public string Value { get; set; } = string.Empty;
    public Color? TextColor { get; set; }
    public FontAttributes FontAttributes { get; set; }
}
