namespace InStoreBackend.Contracts.GoodsReceival.Orders.Request;

/// <summary>
/// True pauses the order receival cart, false resumes it.
/// </summary>
public record UpdateGoodsReceivalOrderRequest(bool IsPaused);
