/*
 * Title and detail text for a price promotion.
 */
namespace InStoreApp.Models.Price;

public class PromotionDetails
{
    public string Details { get; set; }
    public string Title { get; set; }
}
