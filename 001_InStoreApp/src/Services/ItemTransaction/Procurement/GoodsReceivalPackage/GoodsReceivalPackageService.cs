using Microsoft.Extensions.Logging;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using InStoreBackend.Client.GoodsReceivalPackageApi;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Packages;
using InStoreBackend.Contracts.GoodsReceival.Packages.Request;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;

public class GoodsReceivalPackageService : InStoreApiService, IGoodsReceivalPackageService
{
    private readonly IAppState _appState;

    private readonly IPopupService _popupService;

    private readonly IGoodsReceivalPackageApiClient _goodsReceivalApi;

    public GoodsReceivalPackageService(IAppState appState, IPopupService popupService
            , IGoodsReceivalPackageApiClient goodsReceivalApi, IErrorPopupManager errorPopupManager, ILogger<GoodsReceivalManualService> logger)
            : base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _goodsReceivalApi = goodsReceivalApi;
    }
    
    /// <summary>
    /// Get all goods receival package headers of the current store.
    /// </summary>
    /// <returns> The collection of goods receival order headers .</returns>
    public async Task<List<GoodsReceivalHeader>?> GetGoodsReceivalPackages()
    {
        var storeNumber = _appState.CurrentStore.State.StoreNumber; 
        // A failed call yields null rather than an empty list, so callers can tell an error from a
        // store with no packages.
        return (await HandleApiCall(() => _goodsReceivalApi.GetPackages(storeNumber)))
            ?.ToList()?.ConvertAll(x => GoodsReceivalHeader.FromBackendPackageHeader(x));
    }

    /// <summary>
    /// Create new goods receival order cart.
    /// </summary>
    /// <param name="package"> goods receival order header </param>
    /// <returns> true if the cart is ready .</returns>
    public async Task<bool> CreateNewGoodsReceivalPackage(GoodsReceivalHeader package)
    {
        // Handle existing cart in AppState
        if (_appState.Cart.State is { } existingCart)
        {
            // The held cart is returned as ready only when it is the requested package's cart.
            if (existingCart.TransactionType == TransactionType.GoodsReceivalPackage && existingCart.Id == package.CartId)
            {
                // Same package's cart, re-use
                return true;
            }

            await _popupService.DisplayInformationPopup(title: LanguageService.Instance["Error"],
            message: string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], _appState.Cart.State.TransactionType),
            buttonText:LanguageService.Instance["Ok"]);

            return false;
        }
        
        // Status picks the backend call: New starts a new cart, Paused resumes the stored cart,
        // InProgress only reopens it for the same user. Any other status throws, so such
        // headers must not reach here.
        GoodsReceivalPackageCart? newCart = package.Status switch
        {
            GoodsReceivalStatus.New => await CreateGoodsReceivalPackageCart(package),
            GoodsReceivalStatus.Paused => await ResumeGoodsReceivalPackageCart(package),
            GoodsReceivalStatus.InProgress => await CheckOwnerAndReturnCart(package),
            _ => throw new InvalidOperationException("Unsupported value"),
        };

        if (newCart is null)
        {
            return false;
        }

        // The cart is stored only after the backend returned one; a null from any branch leaves
        // the cart state empty.
        _appState.Cart.Set(GoodsReceivalPackageCartModel.FromBackendCart(newCart));

        return true;
    }

    /// <summary>
    /// Add item to current goods receival order cart.
    /// </summary>
    /// <param name="item"> Simple item that is added to cart </param>
    /// <param name="quantity"> quantity of added item </param>
    /// <returns> true if request is correct .</returns>
    public async Task<bool> AddItemToGoodsReceivalPackage(SimpleItem item, decimal quantity)
    {
        // Every cart operation below needs an active cart and returns false without calling the
        // backend when none is held.
        if (_appState.Cart.State is null)
        {
            return false;
        }
        
        // The id is copied before the call so the request lambda does not read cart state that may
        // change while awaiting.
        var id = this._appState.Cart.State.Id;

        var updatedCart = await this.HandleApiCall(() => _goodsReceivalApi.AddItemToGoodsReceivalPackage
        (id, new AddItemToGoodsReceivalPackageRequest(item.Id, new ItemQuantity
        {
            Quantity = quantity, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece
        })));

        if (updatedCart is null)
        {
            return false;
        }
        
        var convertedCart = GoodsReceivalPackageCartModel.FromBackendCart(updatedCart);
        // First() throws if the returned cart has no line for this item id; the lookup assumes the
        // backend merges a re-added item into one line, so the first match is the one just
        // changed.
        convertedCart.LastUpdatedLineId = updatedCart.Lines.First(line => line.Item.Id == item.Id).Id;
        
        _appState.Cart.Set(convertedCart);

        return true;
    }
    
    /// <summary>
    /// Update line in current goods receival order cart.
    /// </summary>
    /// <param name="cartLineId"> line id </param>
    /// <param name="quantity"> new quantity </param>
    /// <param name="unitOfMeasure"> new unit of measure </param>
    /// <returns> true if request is correct .</returns>
    public async Task<bool> UpdateCartLineInGoodsReceivalPackage(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = this._appState.Cart.State.Id;

        var updatedCart = await this.HandleApiCall(() => _goodsReceivalApi.UpdateGoodsReeivalPackageCartLine
        (id, new UpdateGoodsReeivalPackageCartLineRequest(cartLineId, new ItemQuantity
        {
            Quantity = quantity, UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece
        })));

        if (updatedCart is null)
        {
            return false;
        }

        var convertedCart = GoodsReceivalPackageCartModel.FromBackendCart(updatedCart);
        // The caller's line id marks the edited line, unlike adding, where it has to be looked up
        // in the returned lines.
        convertedCart.LastUpdatedLineId = cartLineId;

        _appState.Cart.Set(convertedCart);

        return true;
    }

    /// <summary>
    /// Remove item from goods receival order cart.
    /// </summary>
    /// <param name="cartLineId"> line id </param>
    /// <returns> true if request is correct .</returns>
    public async Task<bool> DeleteItemFromGoodsReceivalPackage(Guid cartLineId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var updatedCart = await this.HandleApiCall(() => _goodsReceivalApi.RemoveItemFromGoodsReceivalPackage
            (this._appState.Cart.State.Id, new RemoveItemFromGoodsReceivalPackageRequest(cartLineId)));

        if (updatedCart is null)
        {
            return false;
        }

        // LastUpdatedLineId is left at its default because the removed line no longer exists.
        _appState.Cart.Set(GoodsReceivalPackageCartModel.FromBackendCart(updatedCart));

        return true;
    }
    
    /// <summary>
    /// Submit goods receival order cart. (Create new purchase "goods receival" document and end work).
    /// </summary>
    /// <param name="comment"> packing slip</param>
    /// <returns> true if request is correct.</returns>
    public async Task<bool> CompleteGoodsReceivalPackage(string? comment = null)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }
        
        var result = await this.HandleApiCall(() => _goodsReceivalApi.SubmitGoodsReceivalPackage(this._appState.Cart.State.Id, new SubmitGoodsReceivalPackageRequest { Comment = comment}));
        if (result is null)
        {
            return false;
        }

        // The cart is cleared only after a successful submit, so a failed submit leaves the cart
        // open for another try.
        this._appState.Cart.Reset();

        return true;
    }

    public async Task<bool> DeleteGoodsReceivalPackage()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var result = await this.HandleApiCall(() => _goodsReceivalApi.DeleteGoodsReceivalPackage(this._appState.Cart.State.Id));
        if (result is null)
        {
            return false;
        }

        // As with submit, the local cart is dropped only once the backend confirmed the delete.
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Pause work.
    /// End goods receival order without creating "goods receival" document
    /// </summary>
    /// <returns> true if request is correct.</returns>
    public async Task<bool> PauseGoodsReceivalPackageCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var cartId = _appState.Cart.State.Id;

        // The result is ignored, so the local cart is reset and true is returned even when the
        // pause call fails. Passing true pauses; ResumeGoodsReceivalPackageCart passes false on
        // the same endpoint.
        await this.HandleApiCall(() => _goodsReceivalApi.UpdateGoodsReceivalPackageCart
            (cartId, new UpdateGoodsReceivalPackageRequest(true)));

        // Clearing the cart here lets a new transaction start, since CreateNewGoodsReceivalPackage
        // refuses while any cart is held.
        _appState.Cart.Reset();

        return true;
    }

    public async Task<bool> CheckAllGoodsReceivalPackageCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var result = await this.HandleApiCall(() => _goodsReceivalApi.CheckAll(_appState.Cart.State.Id));
        if (result is null)
        {
            return false;
        }

        this._appState.Cart.Set(GoodsReceivalPackageCartModel.FromBackendCart(result));

        return true;
    }
    
    public async Task<bool> ResetCountGoodsReceivalPackageCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var result = await this.HandleApiCall(() => _goodsReceivalApi.ResetCount(_appState.Cart.State.Id));
        if (result is null)
        {
            return false;
        }

        _appState.Cart.Set(GoodsReceivalPackageCartModel.FromBackendCart(result));
        
        return true;
    }

    /// <summary>
    /// General method for backend communication.
    /// Uses purchase order id and start "goods receival" work on server.
    /// </summary>
    /// <param name="packageHeader"> goods receival package header </param>
    /// <returns> Server respond.</returns>
    private async Task<GoodsReceivalPackageCart?> CreateGoodsReceivalPackageCart(GoodsReceivalHeader packageHeader)
    {
        var storeNumber = this._appState.CurrentStore.State.StoreNumber;

        // The store number is read again inside the request; the local copy above is not passed.
        return await this.HandleApiCall(() => _goodsReceivalApi.CreateGoodsReceivalPackage(new CreateGoodsReceivalPackageRequest(this._appState.CurrentStore.State.StoreNumber, packageHeader.Id)));
    }

    private async Task<GoodsReceivalPackageCart?> ResumeGoodsReceivalPackageCart(GoodsReceivalHeader packageHeader)
    {
        // Paused and confirmed headers must carry a CartId; without one this throws instead of
        // returning null, so no popup is shown.
        Guid cartId = packageHeader.CartId 
            ?? throw new Exception("CartId is null");

        return await this.HandleApiCall(() => _goodsReceivalApi.UpdateGoodsReceivalPackageCart(cartId, new UpdateGoodsReceivalPackageRequest(false)));
    }
    
    private async Task<GoodsReceivalPackageCart?> CheckOwnerAndReturnCart(GoodsReceivalHeader packageHeader)
    {
        // Ordinal comparison, so user names differing only in case count as different users and
        // get the in-progress popup. A missing user state compares null with Picker and matches
        // only when Picker is also null.
        if (string.Equals(_appState.User.State?.UserName, packageHeader.Picker, StringComparison.Ordinal))
        {
            return await GetGoodsReceivalPackage(packageHeader);
        }

        await _popupService.DisplayInformationPopup(title:LanguageService.Instance["Transaction_GoodsReceival_InProgress_Title"],
            message:string.Format(LanguageService.Instance["Transaction_InProgress_Message"], packageHeader.Picker),
            buttonText:LanguageService.Instance["Ok"]);

        return null;
    }

    private async Task<GoodsReceivalPackageCart?> GetGoodsReceivalPackage(GoodsReceivalHeader packageHeader)
    {
        Guid cartId = packageHeader.CartId 
            ?? throw new Exception("CartId is null");
        return await this.HandleApiCall(() => _goodsReceivalApi.GetGoodsReceivalPackage(cartId));
    }
}
