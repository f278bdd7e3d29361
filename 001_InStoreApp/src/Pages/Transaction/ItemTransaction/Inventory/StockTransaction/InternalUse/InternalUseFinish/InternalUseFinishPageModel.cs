/*
 * Runs the last step of an internal use transaction, where the stock transaction cart is either
 * confirmed with a comment or thrown away. Confirm checks the comment, asks the stock transaction
 * service to complete the transaction, and then navigates to the internal use done page.
 * DeleteCartCommand asks the user and, on yes, deletes the transaction and goes back to the home
 * page. Both commands do their service work inside the popup service's loading indicator with a
 * delay time of 150.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish;

public class InternalUseFinishPageModel : FinishTransactionPageModel
{
    private readonly IStockTransactionService _stockTransactionService;
    private readonly ISamplePopups _samplePopups;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public InternalUseFinishPageModel(IAppState appState, IStockTransactionService stockTransactionService,
        INavigationService navigationService,
        IPopupService popupService, IQuickActionsManager quickActionsManager, ISamplePopups samplePopups)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        _stockTransactionService = stockTransactionService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public override string Title => LanguageService.Instance["Transaction_InternalUse"];
    public StockTransactionCartModel Cart
    {
        // Treats the base cart field as a stock transaction cart. The cast gives null when the
        // field is null and throws if the field holds another cart type.
        get => (StockTransactionCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    /// <summary>
    /// A fresh command is built on each read. The comment check decides whether the transaction is
    /// submitted. A false result from the check or from the completion keeps the user on this page.
    /// </summary>
    public override ICommand Confirm =>
        new AsyncCommand(async () =>
            {
                await _popupService.LoadingIndicator(async () =>
                    {
                        var success = await CheckComment();

                        if (success)
                        {
                            success = await _stockTransactionService.CompleteStockTransaction(Comment); // Submit comment
                        }

                        if (success)
                        {
                            await _navigationService.NavigateTo<InternalUseDonePageModel>();
                        }
                    },
                    delayTime: 150);
            }
        );

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        // The discard question comes before the loading indicator. A null answer counts as no, so
        // nothing is deleted.
        var wantToDelete = await _samplePopups.AskAboutDiscard();
        await _popupService.LoadingIndicator(async () =>
            {
                if (wantToDelete.GetValueOrDefault())
                {
                    var success = await _stockTransactionService.DeleteStockTransaction();
                    if (success)
                    {
                        // This runs only when the service reports that the delete succeeded;
                        // otherwise the user stays on this page.
                        BackToHomePage.Execute(null);
                    }
                }
            },
            delayTime: 150);

    });
}
