/*
 * Drives the last step of an item list. Confirming completes the list through the item-list
 * service and opens the done page. Deleting asks the user first, drops the list and returns home.
 * Each step runs only if the step before it reported success, so a declined comment check, a
 * failed completion or a refused popup leaves the user on this page. The cart lives in the base
 * class field and is exposed here under its item-list type.
 */
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item.ItemList;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListDone;
using InStoreApp.Pages.ItemTransaction.Item.QuickCount.QuickCountFinish;
using InStoreApp.Pages.ItemTransaction.Receipt.Receipt.ReceiptsOverview;
using InStoreApp.Services.Configuration.Base;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.FilePicker;
using InStoreApp.Services.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.Language;
using InStoreApp.Services.Log;
using InStoreApp.Services.LoadingCursor;
using InStoreApp.Services.Location;
using InStoreApp.Services.Modal;
using ReceiptOverviewPageModel = InStoreApp.Pages.ItemTransaction.Item.QuickCount.ReceiptOverview.ReceiptOverviewPageModel;

namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListFinish;

public class ItemListFinishPageModel(IAppState appState, IItemListService itemListService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager)
    : FinishTransactionPageModel(appState, navigationService, popupService, quickActionsManager)
{
    private readonly IAppState _appState = appState;
    private readonly IItemListService _itemListService = itemListService;
    private readonly INavigationService _navigationService = navigationService;
    private readonly IPopupService _popupService = popupService;

    public string Title => LanguageService.Instance["Transaction_ItemList"];

    public ItemListCartModel Cart
    {
        // Casts the base cart field. A cart of any other type throws InvalidCastException, while a
        // null cart comes back as null.
        get => (ItemListCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    /// <summary>
    /// Each read of this property builds a new command object.
    /// </summary>
    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        bool confirmed = await CheckComment();

        if (confirmed)
        {
            // Called with an empty string, and only after CheckComment returned true.
            confirmed = await _itemListService.CompleteItemList("");
        }

        if (confirmed)
        {
            // The loading indicator stays up for at least 150 ms while the done page opens.
            await _popupService.LoadingIndicator(async () => await _navigationService.NavigateTo<ItemListDonePageModel>(), minimumTimeSpanMs: 150);
        }
    });

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {

        bool? confirmation = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_ItemList"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // Closing the popup without choosing gives null, which is treated as a refusal.
        bool confirmed = confirmation ?? false;
        if (confirmed)
        {
            confirmed = await _itemListService.DeleteItemList();
        }

        if (confirmed)
        {
            // The inherited command runs with no parameter and is not awaited.
            BackToHomePage.Execute(null);
        }
    });
}
