/*
 * A named promotion offer with an optional validity window.
 */
namespace InStoreBackend.Contracts.Items;

public class PromotionOfferDetails
{
    public string? OfferName { get; set; }
    public DateTimeOffset? ValidFrom { get; set; }
    public DateTimeOffset? ValidTo { get; set; }
}
