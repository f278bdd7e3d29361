namespace InStoreBackend.Contracts.GoodsReceival.Manual.Request;

/// <summary>
/// A manual goods receival is created for one store, named by its number.
/// </summary>
public record CreateGoodsReceivalManualRequest(int StoreNumber);
