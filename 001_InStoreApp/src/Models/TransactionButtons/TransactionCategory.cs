/*
 * Groups transactions into item, procurement and inventory categories, with None as the default
 * value.
 */
namespace InStoreApp.Models.TransactionButtons;

public enum TransactionCategory
{
    None,
    Item,
    Procurement,
    Inventory,
}
