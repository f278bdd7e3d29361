using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Configuration;
using InStoreApp.Models.Item;
using InStoreApp.Models.Store;
using InStoreApp.Models.User;
using InStoreBackend.Contracts.Cart;
using LibMobileMaui.Infrastructure.AppState;
using CartModel = InStoreApp.Models.Cart.CartModel;
using StoreConfigurationModel = InStoreApp.Models.Configuration.ConfigurationModel;

namespace InStoreApp.Infrastructure.State;

/// <summary>
/// Store application state
/// Use one of IAppState state interface models, to change or access state data with change notifications
/// </summary>
public class AppState : IAppState
{
    public IAppStateModel<UserModel> User { get; } = new AppStateModel<UserModel>();
    public IAppStateModel<StoreModel> CurrentStore { get; } = new AppStateModel<StoreModel>();
    public IAppStateModel<StoreConfigurationModel> Configuration { get; } = new AppStateModel<StoreConfigurationModel>();
    public IAppStateModel<List<ItemModel>> SearchResults { get; } = new AppStateModel<List<ItemModel>>();
    public IAppStateModel<DetailedItemModel> ItemDetailsInfo { get; } = new AppStateModel<DetailedItemModel>();
    public IAppStateModel<CartModel> Cart { get; } = new AppStateModel<CartModel>();
    public IAppStateModel<PreviousReasonAndActionCodeModel> PreviousReasonAndActionCode { get; } = new AppStateModel<PreviousReasonAndActionCodeModel>();
    public IAppStateModel<KeyboardVisibility> KeyboardVisibility { get; } = new AppStateModel<KeyboardVisibility>();
    public IAppStateModel<List<CartHeader>> PausedCarts { get; } = new AppStateModel<List<CartHeader>>();

    /// <summary>
    /// Resets each model to null, which notifies subscribers. PausedCarts is included here, so
    /// its list is cleared on a reset.
    /// </summary>
    public void Reset()
    {
        User.Reset(null);
        CurrentStore.Reset(null);
        Configuration.Reset(null);
        SearchResults.Reset(null);
        ItemDetailsInfo.Reset(null);
        Cart.Reset(null);
        PreviousReasonAndActionCode.Reset(null);
        KeyboardVisibility.Reset(null);
        PausedCarts.Reset(null);
    }
}
