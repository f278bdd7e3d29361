/*
 * Final step of a breakage transaction, where the cart is reviewed and then either completed or
 * discarded. Confirm runs the base comment check, then completes the stock transaction through the
 * injected service. It opens the breakage done page only if both steps succeed. DeleteCartCommand
 * confirms with the user, deletes the transaction and then returns to the home page rather than
 * the previous page. Cart re-exposes the shared base cart field as the stock transaction cart
 * type.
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

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageFinish;

public class BreakageFinishPageModel : FinishTransactionPageModel
{
    /// <summary>
    /// Holds the injected stock transaction service, which completes or deletes the transaction.
    /// </summary>
    private IStockTransactionService eui;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    public BreakageFinishPageModel(IAppState appState, IStockTransactionService stockTransactionService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
    {
        eui = stockTransactionService;
        this._appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
    }
    public override string Title => LanguageService.Instance["Transaction_Breakage"];
    /// <summary>
    /// Hides the base Cart and casts the shared _cart field. A non-null value of any other type
    /// makes the getter throw InvalidCastException.
    /// </summary>
    public new StockTransactionCartModel Cart
    {
        get => (StockTransactionCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }
    
    public ICommand Confirm => new AsyncCommand(async () =>
    {
        // A failed comment check stops the flow before anything reaches the service.
        var success = await CheckComment();

        if (success)    
        {
            success = await eui.CompleteStockTransaction();
        }

        // The done page opens only after a successful completion. On failure the user stays on
        // this page.
        if (success) {

            await _navigationService.NavigateTo<BreakageDone.BreakageDonePageModel>();
        }
    });

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        // The nullable decision is compared with true, so a dismissed popup cancels the deletion.
        var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_Breakage"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        if (result == true)
        {
            result = await eui.DeleteStockTransaction();
        }

        if (result == true)
        {
            // Unlike the cart page, a successful delete here leads to the home page instead of one
            // step back.
            BackToHomePage.Execute(null);
        }
    });
}
