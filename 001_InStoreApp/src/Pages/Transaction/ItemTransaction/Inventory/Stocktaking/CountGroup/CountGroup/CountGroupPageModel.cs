/*
 * Runs the page for counting a fixed group of items. It splits the count-group cart's lines into
 * counted and not-counted sections and shows the section the user picked. Quantity edits, resets,
 * deletions, pausing and finishing go through the count group service, mostly keyed by line id
 * together with the line's counted flag. RecountLine rebuilds the section counts and line lists
 * from the cart and re-applies the current filter; Initialize and ProcesCart both call it. Tapping
 * a line branches on its state: counted lines open a settings sheet, and uncounted lines open a
 * shelf-location sheet, a sub-unit sheet or the base expand behaviour.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Bottomsheets.SubUnitQty;
using InStoreApp.Infrastructure;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Cart.Section;
using LineSectionGroup = InStoreApp.Models.Cart.Section.LineSectionGroup;
using InStoreApp.Models.Item;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.FinishCountGroup;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroup;

public class CountGroupPageModel : ItemTransactionPageModel
{
    private readonly ICountGroupService _countGroupService;

    public CountGroupPageModel(TransactionPageDependencies dependencies, ICountGroupService countGroupService) : base(
        dependencies)
    {
        this._countGroupService = countGroupService;
        // The section headers get only their localized names here. Their Count values stay unset
        // and the line lists stay empty until RecountLine runs, so filtering before then shows no
        // lines for the counted and not-counted sections.
        NotProcessed = new()
        {
            LineSection = LineSectionGroup.NotProcessed, Name = LanguageService.Instance["NotCounted"]
        };
        NotProcessedLines = new();
        Processed = new()
        {
            LineSection = LineSectionGroup.Processed, Name = LanguageService.Instance["Action_Counted"]
        };
        ProcessedLines = new();
        All = new()
        {
            LineSection = LineSectionGroup.All, Name = LanguageService.Instance["All"]
        };
    }

    /// <summary>
    /// This is null whenever Cart is some other cart type. IsCartCompatible only accepts
    /// CountGroupCartModel, and RecountLine returns early on null.
    /// </summary>
    private CountGroupCartModel? CountGroupCart => Cart as CountGroupCartModel;
    /// <summary>
    /// Falls back to the generic translated title when the cart is missing or its name is null or
    /// empty.
    /// </summary>
    public override string Title => !string.IsNullOrEmpty(CountGroupCart?.Name)
        ? CountGroupCart.Name
        : LanguageService.Instance["Transaction_CountFromList"]!;

    public override string Action => LanguageService.Instance["Action_Counted"]!;
    public override string ChangeSection => LanguageService.Instance["Action_Counted"]!;

    /// <summary>
    /// True only if every line is counted, and false when there is no count-group cart. An empty
    /// cart yields true, because All over an empty sequence is true.
    /// </summary>
    public override bool CanGoNext => CountGroupCart?.Lines.All(x => x.IsCounted) ?? false;

    public LineSectionGroup CurrentlySelectedLineGroup { get; set; }
    public LineSectionModel NotProcessed { get; set; }
    public List<CountGroupCartLineModel> NotProcessedLines { get; set; }
    public LineSectionModel Processed { get; set; }
    public List<CountGroupCartLineModel> ProcessedLines { get; set; }
    public LineSectionModel All { get; set; }

    /// <summary>
    /// The getter builds a new command on every access. The counted and not-counted branches show
    /// copies of the snapshot lists built by RecountLine, so they stay stale until the next
    /// recount. The All branch copies Cart.Lines directly.
    /// </summary>
    public override Command<LineSectionGroup> FilterListByLineGroupCommand => new((LineSectionGroup model) =>
    {
        switch (model)
        {
            case LineSectionGroup.Processed:
                CurrentlySelectedLineGroup = LineSectionGroup.Processed;
                // Only the counted and not-counted branches raise TransactionType; the All branch
                // does not.
                OnPropertyChanged(nameof(TransactionType));
                OnPropertyChanged(nameof(CurrentlySelectedLineGroup));
                DisplayedLines = ProcessedLines.Cast<CartLineModel>().ToList();
                break;
            case LineSectionGroup.NotProcessed:
                CurrentlySelectedLineGroup = LineSectionGroup.NotProcessed;
                OnPropertyChanged(nameof(TransactionType));
                OnPropertyChanged(nameof(CurrentlySelectedLineGroup));
                DisplayedLines = NotProcessedLines.Cast<CartLineModel>().ToList();
                break;
            case LineSectionGroup.All:
                CurrentlySelectedLineGroup = LineSectionGroup.All;
                DisplayedLines = Cart.Lines.ToList();
                break;
            default:
                throw new InvalidOperationException("Unsupported value of LineSectionGroup");
        }

        OnPropertyChanged(nameof(CurrentlySelectedLineGroup));
        OnPropertyChanged(nameof(DisplayedLines));
    });

    /// <summary>
    /// Refreshes the section counts and the displayed lines from the current cart state.
    /// </summary>
    public override void ProcesCart()
    {
        RecountLine();
    }

    /// <summary>
    /// Blocks finishing with an information popup until every line is counted. Otherwise it opens
    /// the finish page behind a loading indicator.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        if (!CanGoNext)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_CountGroup"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _navigationService.NavigateTo<FinishCountGroupPageModel>();
        });
    });

    public override AsyncCommand BackCommand => new(async () =>
    {
        // A dismissed dialog gives null, which becomes false, so the page stays open.
        var putOnHold = (await _dependencies.PopupManager.AskAboutPutOnHold()).GetValueOrDefault();
        if (putOnHold)
        {
            // Navigation below only happens if pausing reports success. A false result keeps the
            // user on this page.
            putOnHold = await _countGroupService.PauseCountCroupCart();
        }

        if (putOnHold)
        {
            await _navigationService.GoBackToRoot();
        }
    });

    public override List<BottomSheetButtonModel> SettingsButtons
    {
        get
        {
            // These count-group actions are placed ahead of the base settings buttons in the
            // sheet.
            var buttons = new[]
            {
                new BottomSheetButtonModel
                {
                    IconFont = "\uF785", IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                    Text = LanguageService.Instance["CountGroup_SetRemainingToZero"]!,
                    ClickCommand = new AsyncCommand(SetRemainingToZero)
                },
                new BottomSheetButtonModel
                {
                    IconFont = "\uE035", IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                    Text = LanguageService.Instance["PutOnHold"]!,
                    ClickCommand = new AsyncCommand(PutOnHoldCart)
                },
                new BottomSheetButtonModel
                {
                    IconFont = "\uE86A", IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                    Text = LanguageService.Instance["CountGroup_ResetCount"]!,
                    ClickCommand = new AsyncCommand(ResetCountGroup)
                }
            };

            return [.. buttons, .. base.SettingsButtons];
        }
    }

    /// <summary>
    /// Lines that are not count-group lines are ignored. Example: an uncounted line with one shelf
    /// location and BaseIngredientQuantity 0 skips both special sheets and falls through to the
    /// base expand behaviour.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> ExpandCommand => new(async cartLineModel =>
    {
        if (cartLineModel is not CountGroupCartLineModel countGroupCartLine)
            return;

        if (countGroupCartLine.IsCounted)
        {
            await LineSettingsCommand.ExecuteAsync(cartLineModel);
        }
        else
        {
            // More than one shelf location takes priority over the sub-unit check.
            if (countGroupCartLine.ShelfLocationsQty.Count > 1)
            {
                await GetShelfLocationAndOpenQuanitityBottomSheet(ItemModel.ToSimpleItem(countGroupCartLine.Item),
                    countGroupCartLine.ShelfLocationsQty);
            }
            else if (countGroupCartLine.Item.BaseIngredientQuantity is not null
                     && countGroupCartLine.Item.BaseIngredientQuantity != 0)
            {
                await OpenSubUnitQuantityBottomsheet(cartLineModel);
            }
            else
            {
                base.ExpandCommand.Execute(cartLineModel);
            }
        }
    });

    public override AsyncCommand<CountGroupCartLineModel> ChangeGroupCommand => new(async cartLine =>
    {
        if (cartLine is null)
            return;

        // Example: shelf locations holding 3 and 2 give a new count of 5. With no shelf locations,
        // the line's NewQuantity is used.
        var newCount = cartLine.ShelfLocationsQty.Count != 0 ? cartLine.ShelfLocationsQty.Sum(x =>
        {
            return x.ItemQuantity;
        }) ?? 0 : cartLine.Quantity.NewQuantity;

        // Passing the inverse of IsCounted flips the line between the counted and not-counted
        // sections.
        await _countGroupService.UpdateCartLineInCountGroupCart(cartLine.Id, newCount,
            cartLine.Item?.UnitOfMeasure, cartLine.ShelfLocationsQty, !cartLine.IsCounted);
    });

    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async cartLine =>
    {
        if (cartLine is null)
            return;

        await _popupService.LoadingIndicator(async () =>
        {
            await _countGroupService.RemoveItemFromCountGroupCart(cartLine.Id);
        });
    });

    /// <summary>
    /// Builds the per-line action sheet from the base buttons. Delete is added only when IsExternal
    /// is false. Reset and Edit are added only for lines already counted.
    /// </summary>
    public override AsyncCommand<CartLineModel> LineSettingsCommand => new(async cartLine =>
    {
        if (cartLine is not CountGroupCartLineModel countGroupCartLine)
            return;

        var buttons = CreateBottomSheetButtons(countGroupCartLine);
        if (countGroupCartLine.IsExternal == false)
        {
            buttons.Add(new BottomSheetButtonModel
            {
                IconFont = "\uE14C",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["DeleteItem"]!,
                ClickCommand = new AsyncCommand(async () =>
                    await _popupService.LoadingIndicator(async () =>
                    {
                        // The sheet is popped after the delete, inside the same loading indicator.
                        await DeleteItemCommand.ExecuteAsync(countGroupCartLine);
                        await _popupService.PopAsync();
                    }))
            });
        }

        if (countGroupCartLine.IsCounted)
        {
            buttons.Add(new BottomSheetButtonModel
            {
                IconFont = "\uE86A",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["CountGroup_ResetCount"]!,
                ClickCommand = new AsyncCommand(async () => await ResetCartLine(countGroupCartLine))
            });
            buttons.Add(new BottomSheetButtonModel
            {
                IconFont = "\uE150",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["Edit"]!,
                ClickCommand = new AsyncCommand(async () => await EditCartLine(countGroupCartLine))
            });
        }

        await _popupService.PushAsync<ActionsBottomSheetViewModel>(vm => vm.ActionButtons = buttons);
    });


    /// <summary>
    /// Nothing happens when the edited quantity equals the stored one. Otherwise the new quantity
    /// is stored as counted, and the base command then runs with a null argument.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async cartLineModel =>
    {
        if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
        {
            return;
        }

        await SetNewQuanity(cartLineModel);

        base.SetCartLineQuantityCommand.Execute(null);
    });

    /// <summary>
    /// IsBusy guards against overlapping taps and is cleared in finally, even if the update throws.
    /// The new value is the stored Quantity plus one. The counted flag is kept, and null is passed
    /// for the shelf locations.
    /// </summary>
    public override AsyncCommand<CountGroupCartLineModel> IncreaseCartLineQuantityCommand => new(async cartLine =>
    {
        if (IsBusy || cartLine is null)
        {
            return;
        }

        // While the keyboard is visible, a tap only hides it and changes no quantity.
        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible is true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        IsBusy = true;
        try
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await _countGroupService.UpdateCartLineInCountGroupCart(cartLine.Id, cartLine.Quantity.Quantity + 1,
                    cartLine.Item?.UnitOfMeasure, null, cartLine.IsCounted);
            });
        }
        finally
        {
            IsBusy = false;
        }
    });

    /// <summary>
    /// Branches on NewQuantity. From 1 upward, the stored Quantity drops by one. A fraction above
    /// 0, such as 0.5, is set to 0. Exactly 0 removes the line. A negative value does nothing.
    /// </summary>
    public override AsyncCommand<CountGroupCartLineModel> DecreaseCartLineQuantityCommand => new(async cartLine =>
    {
        if (IsBusy || cartLine is null)
        {
            return;
        }

        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible is true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        IsBusy = true;
        try
        {
            if (cartLine.Quantity.NewQuantity >= 1)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _countGroupService.UpdateCartLineInCountGroupCart(cartLine.Id,
                        cartLine.Quantity.Quantity - 1,
                        cartLine.Item?.UnitOfMeasure, null, cartLine.IsCounted);
                });
            }
            else if (cartLine.Quantity.NewQuantity > 0)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _countGroupService.UpdateCartLineInCountGroupCart(cartLine.Id, 0,
                        cartLine.Item?.UnitOfMeasure,
                        null, cartLine.IsCounted);
                });
            }
            else if (cartLine.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _countGroupService.RemoveItemFromCountGroupCart(cartLine.Id);
                });
            }
        }
        finally
        {
            IsBusy = false;
        }
    });

    /// <summary>
    /// A counted line is only collapsed. An uncounted line goes through ChangeGroupCommand, which
    /// stores its summed or typed quantity and marks it counted.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> AddOrRemoveAllCommand => new(async cartLine =>
    {
        if (cartLine is null)
            return;

        //Hide keyboard if it's opened
        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible is true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        if (cartLine is CountGroupCartLineModel { IsCounted: true })
        {
            cartLine.Expanded = false;
            return;
        }

        if (cartLine is CountGroupCartLineModel countGroupCartLineToCounted)
        {
            await _popupService.LoadingIndicator(async () =>
                await ChangeGroupCommand.ExecuteAsync(countGroupCartLineToCounted));
        }
    });
    
    /// <summary>
    /// The base initialization runs first, then the sections are built from the loaded cart.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        RecountLine();
    }
    
    public override bool IsCartCompatible(CartModel cart) => cart is CountGroupCartModel;

    /// <summary>
    /// The sheet receives the line's own shelf-location list, not a copy. PrevQuantity is the
    /// current sum of its quantities. Both callers here leave scannedText null.
    /// </summary>
    private async Task GetShelfLocationAndOpenQuanitityBottomSheet(SimpleItem item,
        List<QuantityPerShelfLocation> shelfLocationsQty, string? scannedText = null)
    {
        await _popupService.PushAsync<QuantityPerShelfLocationBottomsheetModel>(pageModel =>
        {
            pageModel.IsCountGroup = true;
            pageModel.TitleText = item.Name;
            pageModel.Item = item;
            pageModel.ShelvesQuantity = shelfLocationsQty;
            pageModel.PrevQuantity = shelfLocationsQty.Sum(x => x.ItemQuantity) ?? 0;
            pageModel.ScannedText = scannedText;
        });
    }

    /// <summary>
    /// The sub-unit sheet starts from the line's stored Quantity.
    /// </summary>
    private async Task OpenSubUnitQuantityBottomsheet(ItemCartLineModel cartLineModel)
    {
        await _popupService.PushAsync<SubUnitQtyBottomsheetModel>(pageModel =>
        {
            pageModel.Item = ItemModel.ToSimpleItem(cartLineModel.Item);
            pageModel.MainQty = cartLineModel.Quantity.Quantity;
            pageModel.IsCountGroup = true;
        });
    }

    /// <summary>
    /// Without a count-group cart, the previous sections and lists are left as they were. Example:
    /// five lines with two counted give Processed 2, NotProcessed 3 and All 5. Re-running the
    /// filter keeps the displayed list in step with the new snapshots.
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
        OnPropertyChanged(nameof(CanGoNext));
        FilterListByLineGroupCommand.Execute(CurrentlySelectedLineGroup);
    }

    /// <summary>
    /// Stores the line's NewQuantity through the add call and always marks it counted.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await _countGroupService.AddItemToCountGroupCart(ItemModel.ToSimpleItem(cartLineModel.Item),
                cartLineModel.Quantity.NewQuantity, counted: true);
        });
    }

    /// <summary>
    /// Unlike BackCommand, this pauses without asking and ignores the result. It then closes the
    /// settings sheet and returns to the root page.
    /// </summary>
    private async Task PutOnHoldCart()
    {
        await _countGroupService.PauseCountCroupCart();
        await _popupService.PopAsync();
        await _navigationService.GoBackToRoot();
    }

    /// <summary>
    /// The uncounted line count fills the confirmation message, formatted with the invariant
    /// culture. The settings sheet is only closed on confirm; cancel leaves it open.
    /// </summary>
    private async Task SetRemainingToZero()
    {
        var remainingCount = CountGroupCart.Lines.Count(x => !x.IsCounted);
        var answer = await _popupService.DisplayDecisionPopup(
            $"{LanguageService.Instance["CountGroup_SetRemainingToZero"]}?",
            string.Format(System.Globalization.CultureInfo.InvariantCulture, LanguageService.Instance["CountGroup_SetRemainingToZero_Message"], remainingCount),
            LanguageService.Instance["Confirm"],
            LanguageService.Instance["Cancel"], null, true, null, true, false);
        if (answer == true)
        {
            await _countGroupService.SetRemainingToZero();
            await _popupService.PopAsync();
        }
    }

    /// <summary>
    /// After confirmation, the service resets the whole count group and the settings sheet is
    /// closed.
    /// </summary>
    private async Task ResetCountGroup()
    {
        var answer = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["CountGroup_ResetCountGroup_Title"],
            LanguageService.Instance["CountGroup_ResetCountGroup_Message"],
            LanguageService.Instance["CountGroup_ResetCount"],
            LanguageService.Instance["Cancel"], null, true, null, true, true);
        if (answer == true)
        {
            await _countGroupService.ResetCountGroup();
            await _popupService.PopAsync();
        }
    }

    /// <summary>
    /// Only an explicit true proceeds; cancel or null returns.
    /// </summary>
    private async Task ResetCartLine(CountGroupCartLineModel countGroupCartLine)
    {
        var answer = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["CountGroup_ResetCount"] + "?",
            string.Format(System.Globalization.CultureInfo.InvariantCulture, LanguageService.Instance["CountGroup_ResetLine_Message"],
                countGroupCartLine.Item?.Name), LanguageService.Instance["CountGroup_ResetCount"],
            LanguageService.Instance["Cancel"], null, true, null, true, true);
        if (answer != true)
            return;

        await _popupService.LoadingIndicator(async () =>
        {
            // Zeroes each shelf quantity in place on the line's own list before sending it. The
            // line is then re-added with quantity 0 and counted false, which moves it back to the
            // not-counted section.
            countGroupCartLine.ShelfLocationsQty.ForEach(x => x.ItemQuantity = 0);
            await _countGroupService.AddItemToCountGroupCart(ItemModel.ToSimpleItem(countGroupCartLine.Item), 0,
                countGroupCartLine.ShelfLocationsQty, counted: false);
            await _popupService.PopAsync();
        });
    }

    /// <summary>
    /// Closes the line settings sheet first, then opens an editor with the same branching as
    /// tapping an uncounted line.
    /// </summary>
    private async Task EditCartLine(CountGroupCartLineModel countGroupCartLine)
    {
        await _popupService.PopAsync();
        if (countGroupCartLine.ShelfLocationsQty.Count > 1)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await GetShelfLocationAndOpenQuanitityBottomSheet(ItemModel.ToSimpleItem(countGroupCartLine.Item),
                    countGroupCartLine.ShelfLocationsQty);
            });
        }
        else if (countGroupCartLine.Item.BaseIngredientQuantity is not null
                 && countGroupCartLine.Item.BaseIngredientQuantity != 0)
        {
            await OpenSubUnitQuantityBottomsheet(countGroupCartLine);
        }
        else
        {
            base.ExpandCommand.Execute(countGroupCartLine);
        }
    }

    /// <summary>
    /// Asks for confirmation, then deletes through DeleteItemCommand and closes the sheet inside
    /// one loading indicator.
    /// </summary>
    private async Task DeleteItemFromCart(CountGroupCartLineModel countGroupCartLine)
    {
        var answer = await _popupService.DisplayDecisionPopup(LanguageService.Instance["CountGroup_DeleteItem_Title"] + "?",
            LanguageService.Instance["CountGroup_DeleteItem_Message"],
            LanguageService.Instance["CountGroup_DeleteItem_Button"],
            LanguageService.Instance["Cancel"], null, true, null, true, true);
        if (answer != true)
            return;

        await _popupService.LoadingIndicator(async () =>
        {
            await DeleteItemCommand.ExecuteAsync(countGroupCartLine);
            await _popupService.PopAsync();
        });
    }
}
