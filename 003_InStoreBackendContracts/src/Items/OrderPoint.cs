/*
 * Minimum and maximum stock levels for reordering, valid from a start date to an optional end.
 */
namespace InStoreBackend.Contracts.Items;

public class OrderPoint
{
    public int OrderPointMin { get; set; }
    public int OrderPointMax { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime? ValidTo { get; set; }
}
