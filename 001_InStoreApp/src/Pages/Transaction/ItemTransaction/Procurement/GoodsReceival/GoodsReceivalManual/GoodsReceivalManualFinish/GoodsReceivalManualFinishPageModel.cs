/*
 * Drives the final confirmation step of a manual goods receival, built on the shared
 * finish-transaction page model. Confirming checks the comment and asks the goods receival service
 * to complete the receival with that comment. Only after both succeed does it navigate to the done
 * page, and all of this runs inside the popup service's loading indicator. Discarding asks the
 * user first and returns to the home page only after the service reports the receival deleted.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManualDone;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.Configuration.QuickActions;
using LibMobileMaui.Controls.Alerts;
using System.Text.Json.Serialization;
using System.Text.Json;
using InStoreApp.Infrastructure.State;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Controls;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Models.Cart;
using InStoreApp.Resources.Styles;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManualFinish;

public class GoodsReceivalManualFinishPageModel : FinishTransactionPageModel
{
    private readonly IGoodsReceivalManualService _goodsReceivalService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public GoodsReceivalManualFinishPageModel(
        IAppState appState,
        IGoodsReceivalManualService goodsReceivalService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ISamplePopups samplePopups) : base(appState, navigationService, popupService, quickActionsManager)
    {
        _goodsReceivalService = goodsReceivalService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
    }
    private readonly ISamplePopups _samplePopups;

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];

    public new GoodsReceivalManualCartModel? Cart
    {
        // The direct cast accepts null, but throws InvalidCastException if the shared cart holds
        // any other cart type.
        get => (GoodsReceivalManualCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm =>
        new AsyncCommand(async () =>
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // && short-circuits: when CheckComment returns false, CompleteGoodsReceival is not
                // called. A false result from the service also keeps the user on this page.
                var complete = await CheckComment() && await _goodsReceivalService.CompleteGoodsReceival(Comment);

                if (complete)
                {
                    await _navigationService.NavigateTo<GoodsReceivalManualDonePageModel>();
                }
            });
        });

    public override AsyncCommand DeleteCartCommand =>
        new(async () =>
        {
            var discardTransaction = await _samplePopups.AskAboutDiscard();
            // Comparing the nullable answer with true treats false and null alike as no, and the
            // delete call runs only after a yes.
            if (discardTransaction == true && await _goodsReceivalService.DeleteGoodsReceival())
            {
                BackToHomePage.Execute(null);
            }
        });
}
