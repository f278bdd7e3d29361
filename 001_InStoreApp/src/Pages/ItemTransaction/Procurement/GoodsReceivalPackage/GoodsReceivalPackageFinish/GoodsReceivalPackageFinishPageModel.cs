/*
 * Drives the final review step of a package goods receival. CheckCart counts cart lines whose
 * received quantity is above or below the quantity to pick. SetSummaryInfo shows those counts
 * beside the package number and line count, so it reports whatever the latest CheckCart computed,
 * or zero before any run. Confirm completes the receival through the package service and opens the
 * done page, while DeleteCartCommand discards the receival and returns home.
 */
using System.Windows.Input;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageDone;
using InStoreApp.Models.Summary;
using InStoreApp.Models;
using InStoreApp.Models.Cart;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageFinish;

public class GoodsReceivalPackageFinishPageModel : FinishTransactionPageModel
{
    private readonly IGoodsReceivalPackageService goodsReceivalService;
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public GoodsReceivalPackageFinishPageModel(IAppState appState, IGoodsReceivalPackageService goodsReceivalService, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        this.goodsReceivalService = goodsReceivalService;
        _appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public string Title => LanguageService.Instance["Transaction_GoodsReceivalPackage"];
    public int DeviationPlus { get; set; }
    public int DeviationMinus { get; set; }

    /// <summary>
    /// Hides the base Cart with a typed view over the same _cart field. The getter casts, so a cart
    /// of another CartModel type throws InvalidCastException, while the setter still raises the
    /// change under the name Cart.
    /// </summary>
    public new GoodsReceivalPackageCartModel Cart
    {
        get => (GoodsReceivalPackageCartModel)_cart;
        set => SetProperty<CartModel>(ref _cart, value, nameof(Cart));
    }

    /// <summary>
    /// Each read builds a new command. A failed comment check skips completion, and navigation
    /// happens only when completion also succeeds.
    /// </summary>
    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        bool result = await CheckComment();
        if (result)
        {
            result = await goodsReceivalService.CompleteGoodsReceivalPackage();
        }

        if (result)
        {
            await _navigationService.NavigateTo<GoodsReceivalPackageDonePageModel>(true);
        }
    });

    public override void SetSummaryInfo()
    {
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_OrderNumber"], Cart.PackageNumber));

        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Action_Received"], Cart.Lines.Count.ToString()));

        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString(System.Globalization.CultureInfo.CurrentCulture)));

        // Shortfalls are shown negated in the error colour, so two short lines display as -2.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString(System.Globalization.CultureInfo.CurrentCulture)) { ValueColor = AppColors.ErrorText });

        OnPropertyChanged(nameof(SummaryInfo));
    }

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        // A null popup answer counts as No, so nothing is deleted; the home page opens only if the
        // delete call also returns true.
        bool response = (await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_GoodsReceivalPackage"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"])).GetValueOrDefault();
        if (response)
        {
            response = await goodsReceivalService.DeleteGoodsReceivalPackage();
        }

        if (response)
        {
            BackToHomePage.Execute(null);
        }
    });

    public override void CheckCart()
    {
        // Counts lines, not units: quantities of 5 against 3, 2 against 2 and 1 against 4 give
        // DeviationPlus 1 and DeviationMinus 1, and the warning shows 2.
        DeviationPlus = Cart.Lines.Count(line => line.Quantity.Quantity > line.QuantityToPick);
        DeviationMinus = Cart.Lines.Count(line => line.Quantity.Quantity < line.QuantityToPick);

        // With no deviations, WarningMessage is left as it was.
        if (DeviationMinus != 0 || DeviationPlus != 0)
        {
            WarningMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
        }
    }
}
