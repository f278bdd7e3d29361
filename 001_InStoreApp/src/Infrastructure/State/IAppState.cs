/*
 * Holds the app's shared state, with one IAppStateModel wrapper per area, covering everything from
 * the signed-in user and store to the active and paused carts and keyboard visibility.
 */
namespace InStoreApp.Infrastructure.State;

using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Configuration;
using InStoreApp.Models.Item;
using InStoreApp.Models.Store;
using InStoreApp.Models.User;
using InStoreBackend.Contracts.Cart;
using LibMobileMaui.Infrastructure.AppState;

public interface IAppState
{
    IAppStateModel<UserModel> User { get; }

    /// <summary>
    /// Gets the current store model.
    /// </summary>
    IAppStateModel<StoreModel> CurrentStore { get; }

    IAppStateModel<ConfigurationModel> Configuration { get; }

    /// <summary>
    /// Search results are a list of ItemModel, while ItemDetailsInfo holds a single, richer
    /// DetailedItemModel.
    /// </summary>
    IAppStateModel<List<ItemModel>> SearchResults { get; }

    IAppStateModel<DetailedItemModel> ItemDetailsInfo { get; }

    IAppStateModel<CartModel> Cart { get; }

    /// <summary>
    /// Paused carts are held as backend CartHeader contracts, not as app CartModel objects.
    /// </summary>
    IAppStateModel<List<CartHeader>> PausedCarts { get; }

    IAppStateModel<PreviousReasonAndActionCodeModel> PreviousReasonAndActionCode { get; }

    IAppStateModel<KeyboardVisibility> KeyboardVisibility { get; }

    /// <summary>
    /// Clears the AppState.
    /// </summary>
    void Reset();
}
