/*
 * Lets the user build an item list cart. Finishing, going back, deleting lines and line settings
 * go through the item list service and the popup service. Finishing is refused for an empty cart;
 * otherwise it navigates to the finish page and passes the number of displayed lines. Back and the
 * put-on-hold settings button both pause the cart and return to the root page, but only Back asks
 * first. The page settings add rename and put-on-hold buttons ahead of the base buttons. Each
 * line's sheet gains a delete button that asks for confirmation.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Input;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreApp.Models.Item.ItemList;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemListFinish;
using InStoreApp.Resources;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemList;

public class ItemListPageModel : ItemTransactionPageModel
{
    /// <summary>
    /// Carries out item-list deletion, renaming and pausing.
    /// </summary>
    private IItemListService _itemListService;

    public ItemListPageModel(TransactionPageDependencies dependencies, IItemListService itemListService) : base(dependencies)
    {
        _itemListService = itemListService;
    }

    public override string Title => LanguageService.Instance["Transaction_ItemList"];


    public override AsyncCommand FinishCartCommand
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                // An empty cart shows an information popup and stays on this page.
                if (Cart.Lines.Count == 0)
                {
                    await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_ItemList"],
                        LanguageService.Instance["Ok"]);
                    return;
                }
                await _popupService.LoadingIndicator(async () =>
                {
                    await _navigationService.NavigateTo<ItemListFinishPageModel>(pageModel =>
                    {
                        // The finish page receives the count of lines displayed at the moment of
                        // navigation.
                        pageModel.DisplayedLinesCount = DisplayedLines.Count;
                    });
                });
            });
        }
    }
    public override AsyncCommand BackCommand
    {
        get
        {
            // Back does not discard the cart. It offers to put the cart on hold.
            return new AsyncCommand(PutOnHoldCart);
        }
    }


    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand
    {
        get
        {
            return new AsyncCommand<ItemCartLineModel>(async (itemListCartLine) =>
            {
                if(itemListCartLine is null)
                {
                    return;
                }
                await _popupService.LoadingIndicator(async () =>
                {
                    // Item-list lines are deleted by line id, unlike stock lines, which are
                    // deleted by item id.
                    await _itemListService.DeleteItemFromItemList(itemListCartLine.Id);
                });
            });
        }
    }

    /// <summary>
    /// Accepts only item list carts, so other cart types are not shown on this page.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart)
    {
        return cart is ItemListCartModel;
    }

    public override AsyncCommand<ItemCartLineModel> LineSettingsCommand
    {
        get
        {
            return new AsyncCommand<ItemCartLineModel>(async (cartLineModel) =>
            {
                if (cartLineModel is null)
                {
                    return;
                }

                await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
                {
                    // Uses the extended button list, which includes the confirmed delete button.
                    actionModel.ActionButtons = BottomSheetButtons(cartLineModel);
                });

            });
        }
    }
    public override AsyncCommand<ItemCartLineModel> ExpandCommand
    {
        get
        {
            return new AsyncCommand<ItemCartLineModel>(async (cartLineModel) =>
            {
                if (cartLineModel is null)
                {
                    return;
                }

                // Tapping a line opens the settings sheet only when the active cart's transaction
                // type is ItemList. Any null in the state chain counts as not matching, so nothing
                // happens.
                if (_appState?.Cart?.State?.TransactionType == TransactionType.ItemList)
                {
                    await LineSettingsCommand.ExecuteAsync(cartLineModel);
                }
            });
        }
    }

    /// <summary>
    /// Built anew on every read. The two list-specific buttons come first, and the base buttons are
    /// spread after them.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons =>
        [
            new BottomSheetButtonModel()
            {
                IconFont = "\uE150",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["EditItemListName"],
                ClickCommand = new AsyncCommand(async () => 
                {
                    await _popupService.PushAsync<InputBottomSheetViewModel>(actionModel =>
                    {
                        var cartState = _appState.Cart.State;
                        // The input field starts with the shared static list name, or an empty
                        // string when none is set.
                        actionModel.UserInputValue = IItemListService.ItemListName ?? string.Empty;
                        actionModel.MessageText = LanguageService.Instance["EditName"];
                        actionModel.FooterButtons = new ObservableRangeCollection<BottomSheetButtonModel>
                        {
                            new BottomSheetButtonModel()
                            {
                                Text = LanguageService.Instance["Save"],
                                ClickCommand = new AsyncCommand(async () =>
                                {
                                    // Save first closes the input sheet. The stored name and the
                                    // second PopAsync change only when ChangeName reports success.
                                    // On failure, the old name stays and the remaining popup stays
                                    // open.
                                    await _popupService.PopAsync();
                                    await _popupService.LoadingIndicator(async () =>
                                    {
                                        if (await _itemListService.ChangeName(actionModel.UserInputValue))
                                        {
                                            IItemListService.ItemListName = actionModel.UserInputValue;
                                            await _popupService.PopAsync();
                                        }
                                    });
                                }),
                                IsPrimary = true
                            }
                        };
                    });
                })
            },
            new BottomSheetButtonModel()
            {
                IconFont = "\uE035",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["PutOnHold"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    // Unlike Back, this pauses the cart without asking, then closes the popup and
                    // returns to the root page.
                    await _itemListService.PauseCart();
                    await _popupService.PopAsync();
                    await _navigationService.GoBackToRoot();
                })
            },
            .. base.SettingsButtons
        ];


    /// <summary>
    /// Takes the base line buttons and appends a delete button that goes through
    /// ConfirmAndDeleteItem.
    /// </summary>
    public List<BottomSheetButtonModel> BottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        var buttons = CreateBottomSheetButtons(cartLineModel);
        buttons.Add(new BottomSheetButtonModel()
        {
            IconFont = "\uE14C",
            IconColor = Helpers.IsLightTheme() ? AppColors.ErrorInput : AppColors.ErrorInputDark,
            Text = AppResources.DeleteStockAdjustment_Item,
            ClickCommand = new AsyncCommand(async () =>
            {
                await ConfirmAndDeleteItem(cartLineModel);
            })
        });

        return buttons;
    }

    private async Task PutOnHoldCart()
    {
        var result = await _dependencies.PopupManager.AskAboutPutOnHold();
        // The comparison with true handles a nullable result, so false or null leaves the cart
        // open. The popup is closed before pausing and navigating.
        if(result == true)
        {
            await _popupService.PopAsync();
            await _itemListService.PauseCart();
            await _navigationService.GoBackToRoot();
        }
    }

    private async Task ConfirmAndDeleteItem(ItemCartLineModel cartLineModel)
    {
        // The title is the delete label followed by "?". The message is formatted in the current
        // culture with the item's name, and a null name formats as empty text.
        var result = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["DeleteStockAdjustment_Item"] + "?",
            string.Format(System.Globalization.CultureInfo.CurrentCulture, LanguageService.Instance["TransactionItem_Remove_Confirmation"], cartLineModel.Item?.Name),
            LanguageService.Instance["DeleteStockAdjustment_Item"],
            LanguageService.Instance["Cancel"]);

        if (result == true)
        {
            // All popups, including the line sheet, are closed before the deletion runs.
            await _popupService.PopAllAsync();
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            });
        }
    }
}
