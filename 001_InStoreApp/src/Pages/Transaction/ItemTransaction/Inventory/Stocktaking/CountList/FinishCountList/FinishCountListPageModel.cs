/*
 * Final step of a count list. Confirm checks the comment, asks the service to complete the list
 * and moves to the done page. Delete asks for confirmation, deletes the list and returns home.
 * Each step runs only if the previous one succeeded, so any failure leaves the user on this page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.FinishCountList;
public class FinishCountListPageModel : FinishTransactionPageModel
{
    private ICountListService _countListService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    private ISamplePopups _samplePopups;

    public FinishCountListPageModel(IAppState appState, ICountListService countListService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager, ISamplePopups samplePopups) : base(appState, navigationService, popupService, quickActionsManager)
    {
        _countListService = countListService;
        _navigationService = navigationService;
        _popupService = popupService;
        _samplePopups = samplePopups;
    }

    public override string Title => LanguageService.Instance["Transaction_CountItems"];

    /// <summary>
    /// Hides the base Cart and reads the shared _cart field. The getter throws an
    /// InvalidCastException if _cart holds anything other than a CountListCartModel.
    /// </summary>
    public new CountListCartModel Cart
    {
        get => (CountListCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        await _popupService.LoadingIndicator(async () =>
        {
            // If the comment check fails, completion is not attempted.
            var success = await CheckComment();
            if (success)
            {
                success = await _countListService.CompleteCountList(Comment);
            }

            // Navigation happens only when both the comment check and the completion returned
            // true.
            if (success)
            {
                await _navigationService.NavigateTo<CountListDonePageModel>();
            }
        });
    });


    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        // The discard question is asked before the loading indicator starts, so the indicator
        // covers only the deletion itself.
        bool? wantToDelete = await _samplePopups.AskAboutDiscard();

        await _popupService.LoadingIndicator(async () =>
        {
            // A null or false answer skips deletion. The variable is then reused to hold the
            // result of the delete call.
            if (wantToDelete == true)
            {
                wantToDelete = await _countListService.DeleteCountList();
            }

            if (wantToDelete == true)
            {
                // Home is reached only after the delete call has returned true.
                BackToHomePage.Execute(null);
            }
        });
    });
}
