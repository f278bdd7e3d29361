/*
 * Final step of a complaint transaction, where the cart is either completed or discarded. Confirm
 * first runs the base comment check, then completes the stock transaction through the injected
 * service. It moves to the complaint done page only if both return true. DeleteCartCommand asks
 * for confirmation, deletes the transaction and sends the user to the home page. Cart re-exposes
 * the base cart field as the stock transaction cart type.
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

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintFinish;

public class ComplaintFinishPageModel : FinishTransactionPageModel
{
    /// <summary>
    /// Holds the injected stock transaction service used to complete or delete the complaint
    /// transaction.
    /// </summary>
    private IStockTransactionService esh;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    public ComplaintFinishPageModel(IAppState appState, IStockTransactionService stockTransactionService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
    {
        esh = stockTransactionService;
        this._appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
    }
    public string Title => LanguageService.Instance["Transaction_Complaint"];

    /// <summary>
    /// Hides the base Cart with a cast of the shared _cart field. A non-null value that is not a
    /// StockTransactionCartModel throws InvalidCastException on read.
    /// </summary>
    public new StockTransactionCartModel Cart
    {
        get => (StockTransactionCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }
    
    public ICommand Confirm => new AsyncCommand(async () =>
    {
        // If the comment check fails, the transaction is neither completed nor left.
        var success = await CheckComment();

        if (success)    
        {
            success = await esh.CompleteStockTransaction();
        }

        // The complaint done page opens only after the service reports completion. Otherwise the
        // user stays on this page.
        if (success) {

            await _navigationService.NavigateTo<ComplaintDone.ComplaintDonePageModel>();
        }
    });
    
    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_Complaint"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // The nullable decision must be exactly true before the transaction is deleted.
        if (result == true)
        {
            result = await esh.DeleteStockTransaction();
        }

        if (result == true)
        {
            // After a successful delete the flow goes to the home page, not back to the cart page.
            BackToHomePage.Execute(null);
        }
    });
}
