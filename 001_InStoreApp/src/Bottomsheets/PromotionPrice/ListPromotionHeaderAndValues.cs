namespace InStoreApp.Bottomsheets.PromotionPrice;

/// <summary>
/// The rows of one promotion or offer, shown together in one card of the promotion prices sheet.
/// </summary>
public class ListPromotionHeaderAndValues
{
    public List<PromotionHeaderandValues> PromotionItemDetails { get; set; } = [];
}
