/*
 * Final step of an internal use transaction, where the cart is completed or discarded. Confirm
 * runs the base comment check, then completes the stock transaction through the injected service.
 * It opens the internal use done page only when both succeed. DeleteCartCommand asks the user,
 * deletes the transaction and leaves for the home page rather than the previous page. Cart exposes
 * the shared base cart field cast to the stock transaction cart type.
 */
using System.Windows.Input;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish;

public class InternalUseFinishPageModel : FinishTransactionPageModel
{
    /// <summary>
    /// Holds the injected stock transaction service, used to complete or delete the internal use
    /// transaction.
    /// </summary>
    private IStockTransactionService eqg;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    public InternalUseFinishPageModel(IAppState appState, IStockTransactionService stockTransactionService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
    {
        eqg = stockTransactionService;
        this._appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
    }
    public string Title => LanguageService.Instance["Transaction_InternalUse"];

    /// <summary>
    /// Hides the base Cart by casting the shared _cart field. Any non-null value of another type
    /// makes the getter throw InvalidCastException.
    /// </summary>
    public new StockTransactionCartModel Cart
    {
        get => (StockTransactionCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }
    
    public ICommand Confirm => new AsyncCommand(async () =>
    {
        // A failed comment check ends the command before the service is called.
        var success = await CheckComment();

        if (success)    
        {
            success = await eqg.CompleteStockTransaction();
        }

        // The done page is reached only after the service reports completion. Otherwise the user
        // remains here.
        if (success) {

            await _navigationService.NavigateTo<InternalUseDone.InternalUseDonePageModel>();
        }
    });

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_InternalUse"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // Only an explicit true from the popup leads to deletion.
        if (result == true)
        {
            result = await eqg.DeleteStockTransaction();
        }

        if (result == true)
        {
            // A successful delete sends the user to the home page instead of back to the cart
            // page.
            BackToHomePage.Execute(null);
        }
    });
}
