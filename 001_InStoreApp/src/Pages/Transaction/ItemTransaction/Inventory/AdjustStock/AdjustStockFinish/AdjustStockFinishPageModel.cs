/*
 * Shows the summary of a stock adjustment before it is submitted, then either completes it or
 * discards it. The cart page passes in the totals and the displayed line count. SetSummaryInfo
 * turns these, together with the line quantities, into summary rows. Confirm checks the comment,
 * completes the adjustment and moves to the done page. Discarding asks the user, deletes the
 * adjustment through the service and returns to the home page.
 */
using System.Globalization;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockDone;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.Alerts;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockFinish;

public class AdjustStockFinishPageModel : FinishTransactionPageModel
{
    private readonly IAdjustStockService _adjustStockService;
    private readonly ISamplePopups _samplePopups;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public AdjustStockFinishPageModel(IAppState appState,
        IAdjustStockService adjustStockService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ISamplePopups samplePopups)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        _adjustStockService = adjustStockService;
        _samplePopups = samplePopups;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public override string Title => LanguageService.Instance["Transaction_StockAdjustment"];

    /// <summary>
    /// Hides the base Cart with a typed view of the same _cart field; the direct cast throws if
    /// another cart type is stored there.
    /// </summary>
    public new StockAdjustmentCartModel Cart
    {
        get => (StockAdjustmentCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm => new AsyncCommand(async () =>
    {
        // The done page opens only when both the comment check and the completion call report
        // success; any failure leaves the user on this page.
        await _popupService.LoadingIndicator(async () =>
        {
            var success = await CheckComment();
            if (success)
            {
                success = await _adjustStockService.CompleteStockAdjustment(Comment);
            }

            if (success)
            {
                await _navigationService.NavigateTo<AdjustStockDonePageModel>(null, true);
            }
        });
    });

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        // The discard question is asked before the loading indicator is shown.
        var wantToDelete = await _samplePopups.AskAboutDiscard();

        await _popupService.LoadingIndicator(async () =>
        {
            // wantToDelete holds first the user's answer and then the service result. Home is
            // reached only when the user agreed and the deletion succeeded; a null answer counts
            // as no.
            if (wantToDelete == true)
            {
                wantToDelete = await _adjustStockService.DeleteStockAdjustment();
            }

            if (wantToDelete == true)
            {
                BackToHomePage.Execute(null);
            }
        });
    });

    public override void SetSummaryInfo()
    {
        SummaryInfo.Add(
            new(
                    LanguageService.Instance["ItemLines"],
                    DisplayedLinesCount.ToString(CultureInfo.InvariantCulture)));

        // Example: line quantities 3, -2 and 5 give a positive total of 8, shown as +8.00 in the
        // success colour, and a negative total of -2, shown as -2.00 in the error colour. Zero
        // quantities count toward neither total, and a row is left out when its total is zero.
        var positiveTotal = GetPositiveAdjustmentTotal();
        var negativeTotal = GetNegativeAdjustmentTotal();

        if (positiveTotal > 0)
        {
            SummaryInfo.Add(
                new(LanguageService.Instance["StockAdjustment_PositiveAdjustmentTotal"],
                    "+" + positiveTotal.ToString("F2", CultureInfo.InvariantCulture))
                {
                    ValueColor = AppColors.SuccessDefault
                });
        }

        if (negativeTotal < 0)
        {
            SummaryInfo.Add(
                new(LanguageService.Instance["StockAdjustment_NegativeAdjustmentTotal"],
                    negativeTotal.ToString("F2", CultureInfo.InvariantCulture))
                {
                    ValueColor = AppColors.ErrorInput
                });
        }

        // The value row appears only for a non-zero total on a transaction type in the priced
        // group.
        if (TotalPrice != 0 && TransactionTypeGroups.TransactionWithPrice.Contains(Cart.TransactionType))
        {
            SummaryInfo.Add(
                new(
                        LanguageService.Instance["TotalValue"],
                        TotalPrice.ToString("F2", CultureInfo.InvariantCulture)));
        }
    }

    private decimal GetPositiveAdjustmentTotal()
    {
        return Cart.Lines
            .Where(line => line.Quantity.Quantity > 0)
            .Sum(line => line.Quantity.Quantity);
    }

    private decimal GetNegativeAdjustmentTotal()
    {
        return Cart.Lines
            .Where(line => line.Quantity.Quantity < 0)
            .Sum(line => line.Quantity.Quantity);
    }
}
