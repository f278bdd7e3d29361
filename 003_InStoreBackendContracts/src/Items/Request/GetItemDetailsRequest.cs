/*
 * Requests one item's details by identifier within a store.
 */
namespace InStoreBackend.Contracts.Items.Request;

public record GetItemDetailsRequest(ItemIdentifier ItemIdentifier, int StoreNo);
