/*
 * Finishes a count list and offers a way to abandon it. Confirm chains three steps: a comment
 * check, then completion through the count list service, then navigation to the done page. Each
 * step runs only if the one before it returned true. DeleteCartCommand works the same way: the
 * user confirms in a decision popup, the count list is deleted, and the app returns to the home
 * page only when both succeed. Cart exposes the base class's shared cart field typed as a count
 * list cart.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone;
using InStoreApp.Services.ItemTransaction.CountList;
using LibMobileMaui.Infrastructure.NavigationService;
using InStoreApp.Resources.Languages;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Models.Cart;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.FinishCountList;

public class FinishCountListPageModel : FinishTransactionPageModel
{
    private ICountListService _countListService;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    public FinishCountListPageModel(
        IAppState appState, 
        ICountListService countListService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        _countListService = countListService;
        _appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public string Title => LanguageService.Instance[LanguageKey.Transaction_CountItems];

    /// <summary>
    /// The getter casts the base field _cart directly, so a cart of any other type stored there
    /// makes this throw InvalidCastException.
    /// </summary>
    public new CountListCartModel Cart
    {
        get => (CountListCartModel)_cart;
        // SetProperty writes the shared base field, so the base class and this typed view always
        // see the same cart.
        set => SetProperty(ref _cart, value);
    }

    /// <summary>
    /// A new AsyncCommand is built on every read of this property.
    /// </summary>
    public ICommand Confirm
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                // A false from CheckComment skips both completion and navigation. A false from
                // CompleteCountList keeps the user on this page.
                var ok = await CheckComment();

                if (ok)
                {
                    ok = await _countListService.CompleteCountList();
                }

                if (ok)
                {
                    await _navigationService.NavigateTo<CountListDonePageModel>();
                }
            });
        }
    }

    public override AsyncCommand DeleteCartCommand =>
        new(async () =>
        {
            // A null popup result counts as declined through the ?? false.
            var confirmed = await _popupService.DisplayDecisionPopup(
                LanguageService.Instance[LanguageKey.Back],
                LanguageService.Instance[LanguageKey.CancelCartMessage_CountList],
                LanguageService.Instance[LanguageKey.Ok],
                LanguageService.Instance[LanguageKey.Close],
                true) ?? false;
            
            if (confirmed)
                confirmed = await _countListService.DeleteCountList();
                
            if (confirmed)
                BackToHomePage.Execute(null);
        });
}
