/*
 * Finish step of a goods receival, built on the shared finish-transaction page model, with the
 * cart exposed as a goods-receival cart and the confirm and delete actions replaced. Confirm runs
 * the base comment check, asks the goods-receival service to complete the receival, and opens the
 * done page only on success. Delete asks the user first, has the service discard the receival, and
 * returns home only if that succeeded.
 */
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart.Behaviors;
using InStoreApp.Models.GoodsReceival;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalDone;
using InStoreApp.Pages.NumberPad;
using InStoreApp.Pages.ScanItems;
using InStoreApp.Services.ItemTransaction.GoodsReceival;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using CommunityToolkit.Mvvm.ComponentModel;
using AsyncAwaitBestPractices.MVVM;
using System.Windows.Input;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival;

public class GoodsReceivalFinishPageModel : FinishTransactionPageModel
{
    private readonly IGoodsReceivalService _goodsReceivalService;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public GoodsReceivalFinishPageModel(IAppState appState, IGoodsReceivalService goodsReceivalService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
    {
        _goodsReceivalService = goodsReceivalService;
        _appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public string Title => LanguageService.Instance["Transaction_GoodsReceival"];

    /// <summary>
    /// Hides the base Cart with a typed view of the same _cart field; the cast throws if the stored
    /// cart is of another cart type.
    /// </summary>
    public new GoodsReceivalCartModel Cart
    {
        get => (GoodsReceivalCartModel)_cart!;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm
    {
        get
        {
            // Each read of Confirm builds a new command instance, so no state is kept between
            // taps.
            return new AsyncCommand(async () =>
            {
                var checkResult = await CheckComment();
                var result = false;
                // Completion is attempted only after CheckComment reports true, and the done page
                // opens only if completion returned true; either false leaves the user on this
                // page.
                if (checkResult)
                    result = await _goodsReceivalService.CompleteGoodsReceival();
                if (result)
                    await _navigationService.NavigateTo<GoodsReceivalDonePageModel>();
            });
        }
    }

    public override AsyncCommand DeleteCartCommand
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                var deleteCartConfirmationResult = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["DeleteCartMessage_GoodsReceival"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
                var result = false;
                // A null decision counts as a refusal, so the receival is kept and the page stays
                // open.
                if (deleteCartConfirmationResult.GetValueOrDefault())
                    result = await _goodsReceivalService.DeleteGoodsReceival();
                if (result)
                    BackToHomePage.Execute(null);
            });
        }
    }
}
