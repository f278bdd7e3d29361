/*
 * Drives the finish step of a package goods receival: it compares each received line with its
 * expected quantity, shows a deviation warning and a summary, and then either completes or
 * discards the package through the package service. CheckCart fills DeviationPlus and
 * DeviationMinus, and SetSummaryInfo reads them, so the summary shows whatever counts CheckCart
 * last set. Confirm and DeleteCartCommand each chain their steps so that a failed step stops the
 * later ones: completion ends on the done page, and discarding ends on the home page.
 */
using System.Globalization;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Models.Summary;
using InStoreApp.Resources.Styles;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackageDone;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Services.Configuration.QuickActions;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackageFinish;

public class GoodsReceivalPackageFinishPageModel : FinishTransactionPageModel
{
    private IGoodsReceivalPackageService _goodsReceivalService;
    private readonly ISamplePopups _samplePopups;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    public GoodsReceivalPackageFinishPageModel(
        IAppState appState,
        IGoodsReceivalPackageService goodsReceivalService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ISamplePopups samplePopups)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        _goodsReceivalService = goodsReceivalService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalPackage"];

    public int DeviationPlus { get; set; }

    public int DeviationMinus { get; set; }

    /// <summary>
    /// Hides the base Cart to expose the package-specific model; the getter casts the shared _cart
    /// field, so the base must have stored a GoodsReceivalPackageCartModel there, and the setter
    /// writes back into that same field.
    /// </summary>
    public new GoodsReceivalPackageCartModel Cart
    {
        get => (GoodsReceivalPackageCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    /// <summary>
    /// Each read builds a new command. Inside a loading indicator (150 is passed as its second
    /// argument), the comment is checked first; only if that passes is the receival completed with
    /// the comment, and only a successful completion navigates to the done page.
    /// </summary>
    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        await _popupService.LoadingIndicator(async () =>
        {
            bool success = await CheckComment();
            if (success)
            {
                success = await _goodsReceivalService.CompleteGoodsReceivalPackage(Comment);
            }

            if (success)
            {
                await _navigationService.NavigateTo<GoodsReceivalPackageDonePageModel>();
            }
        }, 150);
        
    });

    public override void SetSummaryInfo()
    {
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_OrderNumber"], Cart.PackageNumber));
        // The received figure is the number of cart lines, not a sum of their quantities.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Action_Received"], Cart.Lines.Count.ToString()));
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationPlus"], DeviationPlus.ToString(CultureInfo.CurrentCulture)));
        // DeviationMinus holds a count of short lines, so it is negated for display: with 2 short
        // lines the row reads -2, shown in the error color.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Summary_DeviationMinus"], (-DeviationMinus).ToString(CultureInfo.CurrentCulture)) { ValueColor = AppColors.ErrorInput });

        OnPropertyChanged(nameof(SummaryInfo));
    }

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        // A null answer from the discard prompt counts as a refusal through ?? false and leaves
        // the cart untouched.
        bool success = await _samplePopups.AskAboutDiscard() ?? false;
        if (success)
        {
            success = await _goodsReceivalService.DeleteGoodsReceivalPackage();
        }
        
        if (success)
        {
            // The app returns home only after the service confirms the deletion.
            BackToHomePage.Execute(null);
        }
    });

    public override void CheckCart()
    {
        // Lines with exact quantities count in neither figure. Example: expected 5, 3, 4 and
        // received 6, 3, 2 give DeviationPlus 1 and DeviationMinus 1.
        DeviationPlus = Cart.Lines.Count(line => line.Quantity.Quantity > line.QuantityToPick);
        DeviationMinus = Cart.Lines.Count(line => line.Quantity.Quantity < line.QuantityToPick);

        // The warning receives the total of both counts (2 in that example). When no line
        // deviates, WarningMessage is not assigned here, so any earlier value stays.
        if (DeviationMinus != 0 || DeviationPlus != 0)
        {
            WarningMessage = string.Format(CultureInfo.CurrentCulture, LanguageService.Instance["Warning_Deviation"], DeviationPlus + DeviationMinus);
        }
    }
}
