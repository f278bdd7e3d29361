/*
 * Promotion and member prices for an item. Each price has its own nullable validity window, and a
 * list of offers may be attached.
 */
namespace InStoreBackend.Contracts.Items;

public class ItemPromotionDetails
{
    public decimal? PromotionPrice { get; set; }
    public decimal? MemberPrice { get; set; }
    public IList<PromotionOfferDetails>? Offers { get; set; }
    public DateTimeOffset? PromotionPriceValidFrom { get; set; }
    public DateTimeOffset? PromotionPriceValidTo { get; set; }
    public DateTimeOffset? MemberPriceValidFrom { get; set; }
    public DateTimeOffset? MemberPriceValidTo { get; set; }
}
