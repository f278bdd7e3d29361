/*
 * Runs the cart page of a manual goods receival. Every quantity button, quantity edit and delete
 * is forwarded to the goods receival service inside a loading indicator that lasts at least 150
 * ms. Finishing opens the finish page with the cart total and the visible line count. Quantity
 * changes are sent as the line's QuantityDiff, adjusted by the step, and never as an absolute
 * count. A new quantity of zero, or decreasing a line that has quantity 1 and no difference,
 * removes the item instead of sending a change.
 */
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;
using InStoreApp.Helper.Camera;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Item.ItemDetails;
using InStoreApp.Services.Item.LineVariants;
using InStoreApp.Services.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.LoadingCursor;
using InStoreApp.Services.Location;
using InStoreApp.Services.Misc.DateTime;
using InStoreApp.Services.Modal;
using InStoreApp.Services.PropertyTemplates;
using InStoreApp.Services.Structure;
using InStoreApp.Services.Subsidiary;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManual;

public class GoodsReceivalManualPageModel(ItemTransactionPageDependencies dependencies, IGoodsReceivalManualService goodsReceivalService) : ItemTransactionPageModel(dependencies)
{
    private readonly IGoodsReceivalManualService _goodsReceivalService = goodsReceivalService;

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];

    public override string Action => LanguageService.Instance["Action_Received"];

    /// <summary>
    /// An empty cart shows an error and stops. Prices are refreshed only when ShowTotal is set;
    /// otherwise the finish page gets the TotalPrice already held.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_GoodsReceivalManual"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            if (ShowTotal)
            {
                await _goodsReceivalService.UpdateCartLinePrices();
                TotalPrice = CalculatePriceOfCart();
            }

            // The finish page model is filled in through this callback before the page is shown.
            await _navigationService.NavigateTo<GoodsReceivalManualFinishPageModel>(pagemodel =>
            {
                pagemodel.TotalPrice = TotalPrice;
                pagemodel.DisplayedLinesCount = DisplayedLines.Count;
            });
        }, minimumTimeSpanMs: 150);
    });

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {

        // Closing the popup counts as no. The page is left only if the service also reports that
        // the delete succeeded.
        bool confirmed = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_GoodsReceivalManual"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]) ?? false;
        if (confirmed)
        {
            confirmed = await _goodsReceivalService.DeleteGoodsReceival();
        }

        if (confirmed)
        {
            await BackCommand.ExecuteAsync();
        }
    });

    public override AsyncCommand<ItemCartLineModel?> DeleteItemCommand => new(async (countListCartLine) =>
    {
        if (countListCartLine == null)
        {
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // Removal is keyed by the item id, not by the line object.
            await _goodsReceivalService.DeleteItemFromGoodsReceival(countListCartLine.Item.Id);
        }, minimumTimeSpanMs: 150);
    });

    /// <summary>
    /// This page accepts only carts of the manual goods receival type.
    /// </summary>
    public override bool IsCartCompatible(ItemCartModel cart) => cart is GoodsReceivalManualCartModel;

    /// <summary>
    /// This method is declared without override, so only calls made through this class, such as
    /// ItemSettingsCommand, get the delete button added here.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        List<BottomSheetButtonModel> bottomSheetButtons = base.CreateBottomSheetButtons(cartLineModel);
        BottomSheetButtonModel deleteButton = new BottomSheetButtonModel
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["DeleteItem"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // The item is deleted first, and then the sheet closes.
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
                await _popupService.PopAsync();
            }),
        };
        // If the base returns null, the result is a list holding just the delete button; otherwise
        // the button is appended at the end.
        if (bottomSheetButtons == null)
        {
            return [deleteButton];
        }

        bottomSheetButtons.Add(deleteButton);
        return bottomSheetButtons;
    }

    public AsyncCommand<ItemCartLineModel?> ItemSettingsCommand => new(async cartLineModel =>
    {
        if (cartLineModel is null)
            return;

        // The sheet's buttons come from this class's CreateBottomSheetButtons.
        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        });
    });

    public override AsyncCommand<ItemCartLineModel?> SetCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        // Null lines are skipped, as are edits where NewQuantity still equals the current
        // Quantity.
        if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
        {
            return;
        }

        // Zero means removal, not an update. For example, a line with Quantity 4 edited to 0
        // deletes the item.
        if (cartLineModel.Quantity.NewQuantity == 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            }, minimumTimeSpanMs: 150);
            return;
        }

        // Sends the line's current QuantityDiff, not NewQuantity.
        await SetNewQuanity(cartLineModel);

        // Afterwards the base command runs with a null parameter and is not awaited.
        base.SetCartLineQuantityCommand.Execute(null);
    });

    public override AsyncCommand<ItemCartLineModel?> IncreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel == null)
        {
            return;
        }

        // While the keyboard is showing, a tap only hides the keyboard and changes nothing.
        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // For example, a QuantityDiff of 2 sends 3 for the item.
            await _goodsReceivalService.AddItemToGoodsReceival(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff + 1);
        }, minimumTimeSpanMs: 150);
    });

    public override AsyncCommand<ItemCartLineModel?> DecreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel == null)
        {
            return;
        }

        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // A line with Quantity 1 and QuantityDiff 0 is deleted rather than sent -1. A line with
        // Quantity 1 and QuantityDiff 2 sends 1.
        if (cartLineModel.Quantity.Quantity == 1 && cartLineModel.Quantity.QuantityDiff == 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            }, minimumTimeSpanMs: 150);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _goodsReceivalService.AddItemToGoodsReceival(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff - 1);
        }, minimumTimeSpanMs: 150);
    });

    /// <summary>
    /// Used by SetCartLineQuantityCommand. It returns the indicator task so the caller awaits the
    /// service call.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await _goodsReceivalService.AddItemToGoodsReceival(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff);
        }, minimumTimeSpanMs: 150);
    }

    /// <summary>
    /// Prices are refreshed through the service first, and TotalPrice is recalculated from the cart
    /// only after the indicator finishes.
    /// </summary>
    public override async Task UpdateCartLinePrices()
    {
        await _popupService.LoadingIndicator(_goodsReceivalService.UpdateCartLinePrices, minimumTimeSpanMs: 150);
        TotalPrice = CalculatePriceOfCart();
    }
}
