/*
 * Drives the count-list screen. Each add, quantity change or delete is passed to the count list
 * service inside a loading indicator. Items on more than one shelf location, or with a nonzero
 * sub-unit quantity, go through bottom sheets instead. Finishing refreshes prices when totals are
 * shown and then opens the finish page as root. Going back asks whether to put the cart on hold.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Bottomsheets.SubUnitQty;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.FinishCountGroup;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountList;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.FinishCountList;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Mopups.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountList;

public class CountListPageModel : ItemTransactionPageModel
{
    private readonly ICountListService _countListService;

    public CountListPageModel(TransactionPageDependencies dependencies, ICountListService countListService) : base(dependencies)
    {
        _countListService = countListService;
    }

    public override bool HasQtyPerShelf => true;

    public override string Action => LanguageService.Instance["Transaction_CountItems"];

    public override string Title => LanguageService.Instance["Action_Counted"];

    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        // An empty or otherwise invalid cart shows an information popup and stops before any
        // navigation.
        if (!CanGoNext)
        {
            await _popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_CountList"],
                LanguageService.Instance["Ok"],
                true, null, true);

            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // Prices are refreshed and the totals recalculated before navigating, so the finish
            // page receives current totals rather than stale ones.
            if (ShowTotal)
            {
                await _countListService.UpdateCartLinePrices();
                TotalPrice = CalculatePriceOfCart();
                TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
            }

            // The finish page is opened as root and is given the totals and the number of
            // displayed lines.
            await _navigationService.NavigateTo<FinishCountListPageModel>(pagemodel =>
            {
                pagemodel.TotalPrice = TotalPrice;
                pagemodel.TotalPromotionPrice = TotalPriceAfterPromotion;
                pagemodel.DisplayedLinesCount = DisplayedLines.Count;
            }, isRootPage: true);
        }, 150);
    });

    /// <summary>
    /// Back is routed through PutOnHoldCart, so leaving asks for confirmation and pauses the cart
    /// instead of discarding it.
    /// </summary>
    public override AsyncCommand BackCommand => new(PutOnHoldCart);

    public override ICommand ClearSearchCommand => new Command(() => { });

    public override List<BottomSheetButtonModel> SettingsButtons
    {
        get
        {
            // Unlike BackCommand, this button pauses the cart without asking and then closes the
            // open bottom sheet before returning to root.
            var holdAndGoBack = new BottomSheetButtonModel
            {
                IconFont = "\uE035",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["PutOnHold"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _countListService.PauseCart();

                    await _popupService.PopAsync();
                    await _navigationService.GoBackToRoot();
                })
            };

            // The put-on-hold button is placed ahead of the base settings buttons.
            return [holdAndGoBack, .. base.SettingsButtons];
        }
    }

    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand
    => new(async (countListCartLine) =>
    {
        if (countListCartLine == null) { return; }

        await _popupService.LoadingIndicator(async () => {
            await _countListService.DeleteItemFromCountList(countListCartLine.Id);
        }, 150);
    });

    public override AsyncCommand<ItemCartLineModel> ExpandCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel == null) { return; }

        // The && binds tighter than ||: a count-list line gets the custom sheet when it has more
        // than one shelf location, or when its item's sub-unit quantity is set and nonzero; every
        // other line uses the base expand behaviour.
        if (cartLineModel is CountListCartLineModel countListCartLineModel
            && (countListCartLineModel.ShelfLocationsQty?.Count > 1
            || cartLineModel.Item.BaseIngredientQuantity != null
                && cartLineModel.Item.BaseIngredientQuantity != 0))
        {
            await CreateBottomsheetButtonsForCartLine(countListCartLineModel);
        }
        else
        {
            base.ExpandCommand.Execute(cartLineModel);
        }
    });

    public async Task CreateBottomsheetButtonsForCartLine(CountListCartLineModel countListCartLineModel)
    {
        // Starts from the standard line buttons and adds an Edit button.
        List<BottomSheetButtonModel> buttons = CreateBottomSheetButtons(countListCartLineModel);

        buttons.AddRange(new BottomSheetButtonModel
        {
            IconFont = "\uE150",
            IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
            Text = LanguageService.Instance["Edit"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // All popups are closed first so the following sheets open on a clean stack; if a
                // line meets both conditions, the shelf sheet and then the sub-unit sheet are
                // opened in turn.
                await _popupService.PopAllAsync();

                if (countListCartLineModel.ShelfLocationsQty?.Count > 1)
                {
                    await GetShelfLocationAndOpenQuanitityBottomSheet(ItemModel.ToSimpleItem(countListCartLineModel.Item), countListCartLineModel.ShelfLocationsQty);
                }

                if (countListCartLineModel.Item.BaseIngredientQuantity != null
                    && countListCartLineModel.Item.BaseIngredientQuantity != 0)
                {
                    await OpenSubUnitQuantityBottomsheet(countListCartLineModel);
                }
            })
        });

        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = buttons;
        });
    }

    /// <summary>
    /// Opens the sub-unit sheet starting from the line's current counted quantity, flagged as a
    /// count list rather than a count group.
    /// </summary>
    private async Task OpenSubUnitQuantityBottomsheet(ItemCartLineModel cartLineModel)
    {
        await _popupService.PushAsync<SubUnitQtyBottomsheetModel>(pageModel =>
        {
            pageModel.Item = ItemModel.ToSimpleItem(cartLineModel.Item);
            pageModel.MainQty = cartLineModel.Quantity.Quantity;
            pageModel.IsCountGroup = false;
        });
    }

    public override AsyncCommand<ItemCartLineModel> LineSettingsCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel == null) { return; }

        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        });
    });

    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        // Skips the service call when the edited quantity equals the stored one.
        if (cartLineModel == null
            || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
        { return; }

        await SetNewQuanity(cartLineModel);

        base.SetCartLineQuantityCommand.Execute(null);
    });

    public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (IsBusy
            || cartLineModel == null)
        { return; }

        // While the keyboard is open, a tap only hides it; the user must tap again to change the
        // quantity.
        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible == true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // block additional button presses
        IsBusy = true;

        try
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // Adds one to the pending NewQuantity, not to the stored Quantity, so the step
                // builds on any unsaved edit.
                await _countListService.UpdateCartLineInCountList(cartLineModel.Id, cartLineModel.Quantity.NewQuantity + 1,
                       cartLineModel.Item?.UnitOfMeasure, null);

            }, 150);
        }
        finally
        {
            // release block to allow new button presses
            IsBusy = false;
        }
    });

    public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (IsBusy
            || cartLineModel == null)
        { return; }

        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible == true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // block additional button presses
        IsBusy = true;

        try
        {
            // A value of 1 or more is lowered by one, a value above 0 but below 1 such as 0.5 is
            // set to 0, and a value of exactly 0 deletes the line; a negative value changes
            // nothing.
            if (cartLineModel.Quantity.NewQuantity >= 1)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _countListService.UpdateCartLineInCountList(cartLineModel.Id, cartLineModel.Quantity.NewQuantity - 1,
                       cartLineModel.Item?.UnitOfMeasure, null);

                }, 150);
            }
            else if (cartLineModel.Quantity.NewQuantity > 0)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _countListService.UpdateCartLineInCountList(cartLineModel.Id, 0, cartLineModel.Item?.UnitOfMeasure, null);
                }, 150);
            }
            else if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _countListService.DeleteItemFromCountList(cartLineModel.Id);
                }, 150);
            }
        }
        finally
        {
            // release block to allow new button presses
            IsBusy = false;
        }
    });

    /// <summary>
    /// Sends the edited NewQuantity to the service as the line's quantity, keeping the item's unit
    /// of measure.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await _countListService.UpdateCartLineInCountList(cartLineModel.Id, cartLineModel.Quantity.NewQuantity,
                    cartLineModel.Item?.UnitOfMeasure, null);
        }, 150);
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// Only count-list carts can be shown on this page.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart) => cart is CountListCartModel;

    public override AsyncCommand<(SimpleItem? item, string salesCode)> AddItemCommand => new(async (args) =>
    {
        int by = 1;
        var (item, scannedText) = args;

        if (item == null)
        {
            return;
        }

        // Only count-list lines are searched, matched by item Id, so scanning an item already in
        // the cart increments its line rather than adding a second one.
        var list = Cart.Lines.OfType<CountListCartLineModel>().ToList();

        CountListCartLineModel cartLine = list.FirstOrDefault(x => x.Item.Id == item.Id);

         List<QuantityPerShelfLocation>? foundShelfLocations = null;

        // Shelf locations already on the line are reused; the service is queried only when the
        // item has no line or its line has none.
        if (cartLine is { ShelfLocationsQty: not null })
        {
            foundShelfLocations = (cartLine).ShelfLocationsQty;
        }

        foundShelfLocations ??= (await _countListService.GetQuantityPerShelf(item.Id))
            .Select(qty => QuantityPerShelfLocation.FromBackend(qty, TransactionType))
            .ToList();

        // More than one location opens the shelf sheet so the user splits the quantity; a single
        // location or none adds directly.
        if (foundShelfLocations?.Count > 1)
        {
            await GetShelfLocationAndOpenQuanitityBottomSheet(item, foundShelfLocations, scannedText);
        }
        else
        {
            // An existing line with quantity 3 is sent as 4; with no line the null sum falls back
            // to 1.
            await _countListService.AddItemToCountList(item, (cartLine?.Quantity.Quantity + by) ?? 1);
        }
    });

    private async Task PutOnHoldCart()
    {
        // The stock answer may be null, and the comparison with true treats that the same as a
        // refusal.
        var wantPutOnHoldCart = await _dependencies.PopupManager.AskAboutPutOnHold();

        if (wantPutOnHoldCart == true)
        {
            await _countListService.PauseCart();
            await _navigationService.GoBackToRoot();
        }
    }

    private async Task GetShelfLocationAndOpenQuanitityBottomSheet(SimpleItem item,
        List<QuantityPerShelfLocation> shelfLocationsQty, string? scannedText = null)
    {
        await _popupService.PushAsync<QuantityPerShelfLocationBottomsheetModel>(pageModel =>
        {
            pageModel.IsCountGroup = false;
            pageModel.TitleText = item.Name;
            pageModel.Item = item;
            pageModel.ShelvesQuantity = shelfLocationsQty;
            // The sheet's starting total is the sum across shelves; quantities 2 and 3 give 5.
            pageModel.PrevQuantity = shelfLocationsQty.Sum(x => x.ItemQuantity) ?? 0m;
            pageModel.ScannedText = scannedText;
        });
    }

    public override async Task UpdateCartLinePrices()
    {
        await _popupService.LoadingIndicator(async () => {
            await _countListService.UpdateCartLinePrices();
        }, 150);

        // Totals are recalculated only after the loading indicator finishes the price refresh, so
        // they use the updated line prices.
        TotalPrice = CalculatePriceOfCart();
        TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
    }
}
