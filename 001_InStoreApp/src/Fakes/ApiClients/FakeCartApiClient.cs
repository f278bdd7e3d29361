/*
 * Stands in for the cart API by returning a fixed list of five paused cart headers, with no delay
 * and no backend call. The list is built anew on each call, so a caller that changes it does not
 * affect later calls.
 */
using System.Threading.Tasks;
using InStoreBackend.Client.CartApi;
using InStoreBackend.Contracts;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Fakes.ApiClients;

/// <summary>
/// FakeCartApiClient class that implements the ICartApiClient interface. 
/// </summary>
internal class FakeCartApiClient : ICartApiClient
{
    /// <summary>
    /// GetUserPausedCart method with the <see cref="InStoreApiResponse{T}"/> as return type.
    /// </summary>
    /// <returns>Fake data <see cref="CartHeader"/>.</returns>
    public Task<InStoreApiResponse<List<CartHeader>>> GetUserPausedCart()
    {
        // Task.FromResult returns a task that has already completed, so awaiting code carries on
        // at once. The correlation id goes through the constructor, while the payload is set
        // through the Value initializer.
        return Task.FromResult(new InStoreApiResponse<List<CartHeader>>(correlationId: "")
        {
            Value = new List<CartHeader>
            {
                new()
                {
                    // The ids are fixed, so every call lists the same paused carts. Each of the
                    // five entries has a different transaction type, giving one cart of each type.
                    Id = Guid.Parse("E42880A2-E510-4629-7424-08DE1DC1DFDD"),
                    TransactionType = TransactionType.SalesOrder
                },
                new()
                {
                    Id = Guid.Parse("5740C75E-7F23-4A22-F85D-08DD1AA69368"),
                    TransactionType = TransactionType.Invoice
                },
                new()
                {
                    Id = Guid.Parse("621A413A-BDAC-41B6-F562-08DD82EE65DA"),
                    TransactionType = TransactionType.CashSale
                },
                new()
                {
                    Id = Guid.Parse("22ABA7E4-9491-4F4D-F561-08DD82EE65DA"),
                    TransactionType = TransactionType.Return
                },
                new()
                {
                    Id = Guid.Parse("ED0F5FDF-ECFE-4966-B6FA-08DD83D4611F"),
                    TransactionType = TransactionType.StockReceiving
                },
            }
        });
    }
}
