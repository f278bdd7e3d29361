/*
 * Drives a stocktaking screen where the user counts a fixed list of items, splitting cart lines
 * into counted and not-counted sections with running totals. Most quantity changes (add, increase,
 * decrease, set, reset, delete, toggle) are sent to the count-group service instead of editing
 * lines locally. RecountLine then rebuilds the section lists from the cart and reapplies the
 * selected filter to DisplayedLines. Items stored on more than one shelf location go to a
 * per-shelf quantity bottom sheet rather than a single quantity change. Finishing opens the finish
 * page only when every line is counted; back or the settings menu pauses the cart, and delete
 * cancels it after confirmation.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Infrastructure.Mediator.Base;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.FinishCountGroup;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Cart.Section;
using InStoreApp.Models.Item;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroup;

public class CountGroupPageModel : ItemTransactionPageModel
{
    private readonly ICountGroupService _countGroupService;
    public CountGroupPageModel(ItemTransactionPageDependencies dependencies, ICountGroupService countGroupService) :
        base(dependencies)
    {
        _countGroupService = countGroupService;
        // The three section models are created once here. RecountLine only updates their Count and
        // raises change notifications, so bindings keep pointing at the same instances.
        NotProcessed = 
            new LineSectionModel { LineSection = LineSectionGroup.NotProcessed, Name = LanguageService.Instance["NotCounted"] };
        NotProcessedLines = [];
        Processed =
            new LineSectionModel { LineSection = LineSectionGroup.Processed, Name = LanguageService.Instance["Action_Counted"] };
        ProcessedLines = [];
        All =
            new LineSectionModel { LineSection = LineSectionGroup.All, Name = LanguageService.Instance["All"] };
    }

    /// <summary>
    /// Yields null when Cart is missing or of another cart type. CanGoNext then reports false and
    /// RecountLine does nothing.
    /// </summary>
    private CountGroupCartModel? CountGroupCart => Cart as CountGroupCartModel;

    public override string Title => LanguageService.Instance["Transaction_CountFromList"];
    public override string Action => LanguageService.Instance["Action_Counted"];
    public override string ChangeSection => LanguageService.Instance["Action_Counted"];

    /// <summary>
    /// Enumerable.All returns true for an empty sequence, so an existing cart with no lines also
    /// passes. Only a null or non-count-group cart gives false.
    /// </summary>
    public override bool CanGoNext => CountGroupCart?.Lines.All(x => x.IsCounted) ?? false;

    #region LineSection

    /// <summary>
    /// Kept between recounts so RecountLine can reapply the same filter after rebuilding the
    /// section lists.
    /// </summary>
    public LineSectionGroup CurrentlySelectedLineGroup { get; set; }

    public LineSectionModel NotProcessed { get; set; }
    public List<CountGroupCartLineModel> NotProcessedLines { get; set; }

    public LineSectionModel Processed { get; set; }
    public List<CountGroupCartLineModel> ProcessedLines { get; set; }

    public LineSectionModel All { get; set; }

    /// <summary>
    /// Expression-bodied, so each access creates a new Command. Each case copies its source into a
    /// new list for DisplayedLines. All reads the base Cart.Lines rather than the typed cart, and
    /// any unlisted enum value throws.
    /// </summary>
    public Command<LineSectionGroup> FilterListByLineGroupCommand => new(model =>
    {
        switch (model)
        {
            case LineSectionGroup.Processed:
                CurrentlySelectedLineGroup = LineSectionGroup.Processed;
                DisplayedLines = ProcessedLines.Cast<ItemCartLineModel>().ToList();
                break;
            case LineSectionGroup.NotProcessed:
                CurrentlySelectedLineGroup = LineSectionGroup.NotProcessed;
                DisplayedLines = NotProcessedLines.Cast<ItemCartLineModel>().ToList();
                break;
            case LineSectionGroup.All:
                CurrentlySelectedLineGroup = LineSectionGroup.All;
                DisplayedLines = Cart.Lines.ToList();
                break;
            default:
                throw new InvalidOperationException("Unsupported value of LineSectionGroup");
        }

        // Both properties are assigned directly above, so change notifications have to be raised
        // by hand for the view to refresh.
        OnPropertyChanged(nameof(CurrentlySelectedLineGroup));
        OnPropertyChanged(nameof(DisplayedLines));
    });

    /// <summary>
    /// Reprocessing the cart here only recomputes the counted and not-counted sections and the
    /// displayed lines.
    /// </summary>
    public override void ProcesCart()
    {
        RecountLine();
    }

    public AsyncCommand FinishCartCommand => new(async () =>
    {
        // Stops here with an information popup while any line is still uncounted, so navigation
        // never happens.
        if (!CanGoNext)
        {
            await _popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_CountGroup"],
                LanguageService.Instance["Ok"]);

            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _navigationService.NavigateTo<FinishCountGroupPageModel>();
        });
    });

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        // A dismissed popup returns null, which ?? false treats as a decline. The service cancel
        // runs only after confirmation, and the app returns to root only if that call reports
        // success.
        var result = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["CancelCart_CountGroup"],
            LanguageService.Instance["CancelCartMessage_CountGroup"],
            LanguageService.Instance["Ok"],
            LanguageService.Instance["Close"]) ?? false;

        // With &=, result ends up as the service's return value, so a failed cancel keeps the user
        // on this page.
        if (result)
            result &= await _countGroupService.CancelCountGroupCart();

        if (result)
            await _navigationService.GoBackToRoot();
    });

    public AsyncCommand BackCommand => new(async () =>
    {
        // Same confirm-then-act pattern as delete, but it pauses the cart and goes back one page
        // instead of to root.
        var result = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["PutOnHold"],
            LanguageService.Instance["PutOnHoldMessage_CountGroup"],
            LanguageService.Instance["PutOnHold"],
            LanguageService.Instance["Cancel"],
            true,
            null,
            true,
            false) ?? false;

        if (result)
            result &= await _countGroupService.PauseCountCroupCart();

        if (result)
            await _navigationService.GoBack();
    });

    /// <summary>
    /// Rebuilt on every get, with the put-on-hold button placed before the base class's buttons.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons
    {
        get
        {
            BottomSheetButtonModel[] buttonModels =
            [
                new BottomSheetButtonModel
                {
                    IconFont = "\uE035",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["PutOnHold"],
                    ClickCommand = new AsyncCommand(async () =>
                        {
                            // Unlike BackCommand, this pauses without a confirmation popup and
                            // goes back without checking the pause result. The sheet is popped
                            // first.
                            await _countGroupService.PauseCountCroupCart();
                            await _popupService.PopAsync();
                            await _navigationService.GoBack();
                        }
                    )
                },
            ];
            var partialList = base.SettingsButtons;

            return [.. buttonModels, .. partialList];
        }
    }

    /// <summary>
    /// Lines that are not count-group lines are ignored. A counted line opens the actions sheet. An
    /// uncounted line with several shelf locations opens the per-shelf sheet. Any other line falls
    /// back to the base single-quantity editing.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> ExpandCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel is not CountGroupCartLineModel countGroupCartLine)
            return;

        if (countGroupCartLine.IsCounted)
        {
            await ItemSettingsCommand.ExecuteAsync(cartLineModel);
            return;
        }

        if (countGroupCartLine.ShelfLocationsQty.Count > 1)
        {
            await GetShelfLocationAndOpenQuanitityBottomSheet(
                ItemModel.ToSimpleItem(cartLineModel.Item),
                countGroupCartLine.ShelfLocationsQty);
            return;
        }

        base.ExpandCommand.Execute(cartLineModel);
    });

    /// <summary>
    /// Sends a zero quantity delta with the line's existing shelf quantities and the negated
    /// IsCounted flag. This toggles the line's state without changing its amount.
    /// </summary>
    public override AsyncCommand<CountGroupCartLineModel> ChangeGroupCommand => new(async (cartLine) =>
        {
            if (cartLine is null)
                return;

            await _countGroupService.AddItemToCountGroupCart(
                cartLine.Item.Id,
                0,
                cartLine.ShelfLocationsQty,
                !cartLine.IsCounted);
        }
    );

    /// <summary>
    /// The removal runs under the loading indicator. Quantity and flag are passed as fixed values
    /// whatever the line's current quantity.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async (countListCartLine) =>
    {
        if (countListCartLine is null)
            return;

        await _popupService.LoadingIndicator(async () =>
        {
            await _countGroupService.RemoveItemFromCountGroupCart(countListCartLine.Item.Id, 1, false);
        });
    });

    /// <summary>
    /// Builds the per-line actions sheet. View details is always shown, delete only for
    /// non-external lines, and reset and edit only for lines already counted.
    /// </summary>
    public override AsyncCommand<CartLineModel> ItemSettingsCommand => new(async (cartLine) =>
    {
        if (cartLine is not CountGroupCartLineModel countGroupCartLine)
            return;

        await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
        {
            List<BottomSheetButtonModel> buttons =
            [
                new BottomSheetButtonModel
                {
                    IconFont = "\uE9A9",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["ViewItemDetails"],
                    ClickCommand = new AsyncCommand(async () =>
                        await GoToItemDetailsCommand.ExecuteAsync((ItemCartLineModel)countGroupCartLine)
                    )
                },
            ];

            if (!countGroupCartLine.IsExternal)
                buttons.Add(new BottomSheetButtonModel
                {
                    IconFont = "\uE872",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["DeleteItem"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await _popupService.LoadingIndicator(async () =>
                        {
                            await DeleteItemCommand.ExecuteAsync((ItemCartLineModel)countGroupCartLine);
                            await _popupService.PopAsync();
                        });
                    })
                });

            if (countGroupCartLine.IsCounted)
            {
                buttons.Add(new BottomSheetButtonModel
                {
                    IconFont = "\uE86A",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["ResetCount"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await _popupService.LoadingIndicator(async () =>
                        {
                            // Every shelf quantity is zeroed before the call. The negated current
                            // quantity is then sent so the total nets to zero; for example, a line
                            // at 7 sends -7.
                            countGroupCartLine.ShelfLocationsQty.ForEach(x => x.ItemQuantity = 0m);
                            await _countGroupService.AddItemToCountGroupCart(
                                countGroupCartLine.Item.Id,
                                -countGroupCartLine.Quantity.Quantity,
                                countGroupCartLine.ShelfLocationsQty,
                                false);
                            await _popupService.PopAsync();
                        });
                    })
                });

                buttons.Add(new BottomSheetButtonModel
                {
                    IconFont = "\uE150",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["Edit"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // The actions sheet is popped first so the quantity editor opens on top of
                        // the page, not on top of the sheet.
                        await _popupService.PopAsync();

                        if (countGroupCartLine.ShelfLocationsQty.Count > 1)
                        {
                            await _popupService.LoadingIndicator(async () =>
                            {
                                await GetShelfLocationAndOpenQuanitityBottomSheet(
                                    ItemModel.ToSimpleItem(countGroupCartLine.Item),
                                    countGroupCartLine.ShelfLocationsQty);
                            });
                            return;
                        }

                        base.ExpandCommand.Execute(countGroupCartLine);
                    })
                });
            }

            actionModel.ActionButtons = buttons;
        });
    });

    /// <summary>
    /// Does nothing when the entered quantity equals the current one. Entering 0 deletes the line
    /// instead of setting it. Any other value sends only the difference through SetNewQuanity, then
    /// runs the base command with null.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand =>
        new(async (cartLineModel) =>
        {
            if (cartLineModel is null)
                return;

            if (cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
                return;

            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                });
                return;
            }

            await SetNewQuanity(cartLineModel);

            base.SetCartLineQuantityCommand.Execute(null);
        });
    public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (cartLine) =>
    {
        if (cartLine is null)
            return;

        // While the keyboard is open, a tap only hides it; a second tap is needed to change the
        // quantity.
        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // Adds one unit with no shelf quantities, so the service chooses how the increment is
        // placed.
        await _countGroupService.AddItemToCountGroupCart(cartLine.Item.Id, 1, null, false);
    });

    public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand => new(async (cartLine) =>
    {
        if (cartLine is null)
            return;

        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // Skipped when the quantity is exactly 1 with no pending difference, so this button never
        // takes a line from 1 to 0. For example, quantity 1 with diff 0 does nothing, while
        // quantity 3 sends -1.
        if (cartLine.Quantity.Quantity != 1 || cartLine.Quantity.QuantityDiff != 0)
        {
            await _popupService.LoadingIndicator(async () =>
                await _countGroupService.AddItemToCountGroupCart(
                    cartLine.Item.Id,
                    -1,
                    null,
                    false)
            );
        }
    });

    /// <summary>
    /// Sends QuantityDiff as a delta, not the absolute NewQuantity, with the final flag set to true
    /// unlike the plus and minus buttons.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel) =>
        _popupService.LoadingIndicator(async () =>
            await _countGroupService.AddItemToCountGroupCart(
                cartLineModel.Item.Id,
                cartLineModel.Quantity.QuantityDiff,
                null,
                true)
        );

    #endregion

    public override void Initialize()
    {
        base.Initialize();
        // Sections are computed right after base initialization so the counts and filtered list
        // are ready on first display.
        RecountLine();
    }

    /// <summary>
    /// Only count-group carts are accepted, which is the same type CountGroupCart casts to.
    /// </summary>
    public override bool IsCartCompatible(ItemCartModel cart) => cart is CountGroupCartModel;

    #region AddItemCommand

    /// <summary>
    /// Rebuilds both section lists as new lists from the cart each time, then updates the three
    /// counts. All.Count always equals Processed.Count plus NotProcessed.Count.
    /// </summary>
    private void RecountLine()
    {
        if (CountGroupCart is null)
            return;

        Processed.Count = CountGroupCart.Lines.Count(x => x.IsCounted);
        ProcessedLines = CountGroupCart.Lines.Where(x => x.IsCounted).ToList();
        NotProcessed.Count = CountGroupCart.Lines.Count(x => !x.IsCounted);
        NotProcessedLines = CountGroupCart.Lines.Where(x => !x.IsCounted).ToList();
        All.Count = CountGroupCart.Lines.Count;
        OnPropertyChanged(nameof(All));
        OnPropertyChanged(nameof(Processed));
        OnPropertyChanged(nameof(NotProcessed));
        // Reapplying the stored filter replaces DisplayedLines with the freshly built list for
        // that section.
        FilterListByLineGroupCommand.Execute(CurrentlySelectedLineGroup);
    }

    public override AsyncCommand<SimpleItem> AddItemCommand => new(async (item) =>
    {
        if (item is null)
            return;

        // Matches by item id so a scan of an item already in the cart reuses that line's shelf
        // data.
        var existingLine = Cart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);

        // The ?? covers the whole right side, so an existing line's shelf list is used as is. Only
        // a new item triggers the backend request for quantities per shelf.
        var itemQuantities = (existingLine is CountGroupCartLineModel countGroupLine ? countGroupLine.ShelfLocationsQty : null)
                            ?? (await _countGroupService.GetQuantityPerShelf(item.Id))
                            .Select(QuantityPerShelfLocation.FromBackend)
                            .ToList();

        // A null list compares as false here. Several shelf locations open the per-shelf sheet,
        // and a single location or none adds one unit directly.
        if (itemQuantities?.Count > 1)
        {
            await GetShelfLocationAndOpenQuanitityBottomSheet(item, itemQuantities);
            return;
        }

        await _countGroupService.AddItemToCountGroupCart(item.Id, 1, null, false);
    });

    /// <summary>
    /// Opens the per-shelf quantity sheet in count-group mode, passing the same list instance so
    /// edits in the sheet act on these shelf entries.
    /// </summary>
    private async Task GetShelfLocationAndOpenQuanitityBottomSheet(SimpleItem item, List<QuantityPerShelfLocation> shelfLocationsQty)
    {
        await _popupService.PushAsync<QuantityPerShelfLocationBottomsheetModel>((pageModel) =>
        {
            pageModel.IsCountGroup = true;
            pageModel.TitleText = item.Name;
            pageModel.Item = item;
            pageModel.ShelvesQuantity = shelfLocationsQty;
            // Sum over nullable decimals skips null entries; for example, shelves holding 2, 3 and
            // null give a previous quantity of 5.
            pageModel.PrevQuantity = shelfLocationsQty.Sum(x => x.ItemQuantity) ?? 0m;
        });
    }

    #endregion
}
