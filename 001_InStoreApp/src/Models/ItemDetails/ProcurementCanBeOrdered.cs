/*
 * Pairs an item's orderable flag with a separate ordering-blocked flag.
 */
namespace InStoreApp.Models.ItemDetails;

public class ProcurementCanBeOrdered
{
    public bool CanBeOrdered { get; set; }
    public bool IsOrderingBlocked { get; set; }
}
