namespace InStoreBackend.Contracts.GoodsReceival.Orders.Request;

/// <summary>
/// Starts receiving one order, given by the Id of its OrderHeader, in one store.
/// </summary>
public record CreateGoodsReceivalOrderRequest(int StoreNumber, int OrderNumber);
