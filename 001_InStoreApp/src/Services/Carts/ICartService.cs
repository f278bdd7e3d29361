namespace InStoreApp.Services.Carts;

/// <summary>
/// Service for Cart.
/// </summary>
public interface ICartService
{
    /// <summary>
    /// The result says only whether the call succeeded; the paused cart is not returned here.
    /// </summary>
    Task<bool> GetPausedCart();
}
