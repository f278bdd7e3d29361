/*
 * Final step of a manual goods receival, extending the shared finish page with a confirm action
 * and a cart-cancel action for this flow. Confirm validates the comment, asks the goods receival
 * service to complete the receival with it, and only then moves to the done page. Cancel deletes
 * the receival after the user confirms and returns home. The cart is exposed with its concrete
 * manual receival type over the base field.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Services.Language;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Models.Cart;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualFinish;

public class GoodsReceivalManualFinishPageModel : FinishTransactionPageModel
{
    private readonly IGoodsReceivalManualService _goodsReceivalService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];

    /// <summary>
    /// Hides the base Cart with the concrete type. The getter uses a direct cast, so it throws if
    /// _cart holds a cart of another type, while the setter stores any value through SetProperty to
    /// raise change notification.
    /// </summary>
    public new GoodsReceivalManualCartModel Cart
    {
        get => (GoodsReceivalManualCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public GoodsReceivalManualFinishPageModel(IAppState appState, IGoodsReceivalManualService goodsReceivalService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
    {
        _goodsReceivalService = goodsReceivalService;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    /// <summary>
    /// Expression-bodied, so each read of Confirm builds a new command; the whole check, complete
    /// and navigate sequence runs inside one loading indicator.
    /// </summary>
    public override ICommand Confirm
        => new AsyncCommand(async () =>
        {
            await _popupService.LoadingIndicator(async () =>
            {
                bool commentExists = await CheckComment();
                if (commentExists)
                {
                    // The same flag is reused for the completion result: navigation happens only
                    // when the comment check and the service call both return true, and a false
                    // from either leaves the user on this page.
                    commentExists = await _goodsReceivalService.CompleteGoodsReceival(Comment);
                }
                if (commentExists)
                {
                    await _navigationService.NavigateTo<GoodsReceivalManualDonePageModel>();
                }
            });
        });

    public override AsyncCommand DeleteCartCommand
        => new(async () =>
        {
            // The && short-circuits, so the receival is deleted only after the user picks Ok. A
            // dismissed popup (null) or Close skips deletion, and a delete returning false keeps
            // the user here.
            if (await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_GoodsReceivalManual"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"], isDanger: true) is true && await _goodsReceivalService.DeleteGoodsReceival())
            {
                BackToHomePage.Execute(null);
            }
        });
}
