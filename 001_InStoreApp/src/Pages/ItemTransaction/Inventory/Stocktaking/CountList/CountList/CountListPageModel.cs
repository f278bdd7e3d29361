/*
 * Runs the count-list counting screen on top of the shared item transaction page model. Adding,
 * raising, lowering, setting or deleting a line is sent to the count list service, usually under a
 * loading indicator, instead of editing cart lines in place. Items stocked in more than one shelf
 * location open a per-shelf quantity sheet instead of taking a plain count of one. Finishing
 * refreshes prices when totals are shown and passes the total and the displayed line count to the
 * finish page. Commands are expression-bodied properties, so each read builds a new command
 * object.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.FinishCountList;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.CountList
{
    /// <summary>
    /// Cart lines may be CountListCartLineModel instances that carry per-shelf quantities, and
    /// several commands check for that type before they read ShelfLocationsQty.
    /// </summary>
    public class CountListPageModel : ItemTransactionPageModel
    {
        /// <summary>
        /// Service that receives this page's count list changes, price refreshes and shelf quantity
        /// lookups.
        /// </summary>
        private readonly ICountListService _countListService;

        public CountListPageModel(ItemTransactionPageDependencies dependencies, ICountListService countListService)
            : base(dependencies)
        {
            _countListService = countListService;
        }

        /// <summary>
        /// Action and Title are localized labels that are looked up by key each time they are read.
        /// </summary>
        public override string Action => LanguageService.Instance["Transaction_CountItems"];
        public override string Title => LanguageService.Instance["Action_Counted"];
        /// <summary>
        /// True once the cart holds at least one line. FinishCartCommand checks it to block
        /// finishing an empty count.
        /// </summary>
        public override bool CanGoNext => Cart.Lines.Count != 0;
        public override AsyncCommand FinishCartCommand => new(async () =>
                                                            {
                                                                // An empty cart only shows an information popup and
                                                                // never navigates.
                                                                if (!CanGoNext)
                                                                {
                                                                    await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_CountList"], LanguageService.Instance["Ok"]);
                                                                }
                                                                else
                                                                {
                                                                    // The price refresh and the navigation both run
                                                                    // inside one loading indicator.
                                                                    await _popupService.LoadingIndicator(async () =>
                                                                    {
                                                                        // Prices are refreshed and the total recalculated
                                                                        // only when totals are displayed. Otherwise the
                                                                        // current TotalPrice is passed on unchanged.
                                                                        if (ShowTotal)
                                                                        {
                                                                            await _countListService.UpdateCartLinePrices();
                                                                            TotalPrice = CalculatePriceOfCart();
                                                                        }

                                                                        // The initializer copies TotalPrice and the number
                                                                        // of displayed lines onto the finish page model.
                                                                        await _navigationService.NavigateTo<FinishCountListPageModel>((FinishCountListPageModel pagemodel)
                                                                        =>
                                                                        {
                                                                            pagemodel.TotalPrice = TotalPrice;
                                                                            pagemodel.DisplayedLinesCount = DisplayedLines.Count;
                                                                        }, true);
                                                                    });
                                                                }
                                                            });

        public override AsyncCommand DeleteCartCommand => new(async () =>
                                                            {
                                                                // The list is deleted only when the popup result is
                                                                // exactly true (null counts as no) and the service
                                                                // reports that the delete succeeded. Only then does
                                                                // the page navigate back.
                                                                if (await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"],
                                                                    LanguageService.Instance["CancelCartMessage_CountList"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]) is true
                                                                    && await _countListService.DeleteCountList())
                                                                {
                                                                    await BackCommand.ExecuteAsync();
                                                                }
                                                            });

        /// <summary>
        /// Navigates back one page. It is used after the count list has been deleted.
        /// </summary>
        public AsyncCommand BackCommand => new(async () =>
                                                {
                                                    await _navigationService.GoBack(true);
                                                });

        public override ICommand ClearSearchCommand => new Command(() =>
                                                            {
                                                            });

        /// <summary>
        /// Removes a whole line by its item id through the service. A null line is ignored.
        /// </summary>
        public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async (countListCartLine) =>
                                                                                {
                                                                                    if (countListCartLine is null) return;

                                                                                    await _popupService.LoadingIndicator(async () =>
                                                                                    {
                                                                                        await _countListService.DeleteItemFromCountList(countListCartLine.Item.Id);
                                                                                    });
                                                                                });

        /// <summary>
        /// Adds a delete button for the given line to the base bottom sheet buttons. If the base
        /// returns null, a list holding just that button is built.
        /// </summary>
        public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
        {
            var buttons = base.CreateBottomSheetButtons(cartLineModel);

            var deleteItemButton = new BottomSheetButtonModel
            {
                IconFont = "\uE872",
                IconColor = Resources.Styles.AppColors.PrimaryDefault,
                Text = LanguageService.Instance["DeleteItem"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    // Deletes the line and then pops the bottom sheet, both while the loading
                    // indicator shows, so the sheet closes only after the delete has finished.
                    await _popupService.LoadingIndicator(async () =>
                    {
                        await DeleteItemCommand.ExecuteAsync(cartLineModel);
                        await _popupService.PopAsync();
                    });
                })
            };

            if (buttons is null)
            {
                return [deleteItemButton];
            }

            // The delete button is appended, so it comes after the base buttons.
            buttons.Add(deleteItemButton);
            return buttons;
        }

        /// <summary>
        /// Lines that are not count list lines are ignored. Lines with more than one shelf location
        /// open the per-shelf quantity sheet, and the rest, such as single-location lines, use the
        /// base expand behaviour.
        /// </summary>
        public override AsyncCommand<ItemCartLineModel> ExpandCommand => new(async (cartLineModel) =>
                                                                                {
                                                                                    if (cartLineModel is not CountListCartLineModel countListCartLine) return;

                                                                                    if (countListCartLine.ShelfLocationsQty.Count > 1)
                                                                                    {
                                                                                        // The item is converted to a SimpleItem so the same
                                                                                        // sheet opener as AddItemCommand can be used.
                                                                                        await GetShelfLocationAndOpenQuanitityBottomSheet(cartLineModel.Item.ToSimpleItem(), countListCartLine.ShelfLocationsQty);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        base.ExpandCommand.Execute(cartLineModel);
                                                                                    }
                                                                                });

        /// <summary>
        /// Opens the actions bottom sheet with the buttons from CreateBottomSheetButtons for the
        /// chosen line. A null line opens nothing.
        /// </summary>
        public AsyncCommand<ItemCartLineModel> ItemSettingsCommand => new(async (cartLineModel) =>
                                                                                {
                                                                                    if (cartLineModel is null) return;

                                                                                    // The initializer sets the sheet's buttons before
                                                                                    // the sheet is pushed, so the delete button is there
                                                                                    // when it opens.
                                                                                    await _popupService.PushAsync((ActionsBottomSheetViewModel actionModel) =>
                                                                                    {
                                                                                        actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
                                                                                    });
                                                                                });

        public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async (cartLineModel) =>
                                                                                        {
                                                                                            // Nothing is sent when the line is null or the
                                                                                            // entered NewQuantity equals the current Quantity,
                                                                                            // for example typing 4 over 4.
                                                                                            if (cartLineModel is null || cartLineModel?.Quantity.NewQuantity == cartLineModel?.Quantity.Quantity) return;
                                                                                            // A NewQuantity of 0 deletes the line instead of
                                                                                            // storing a zero count.
                                                                                            if (cartLineModel?.Quantity.NewQuantity == 0)
                                                                                            {
                                                                                                await _popupService.LoadingIndicator(async () =>
                                                                                                {
                                                                                                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                                                                                                });
                                                                                                return;
                                                                                            }

                                                                                            // The service is updated first, and then the base
                                                                                            // command runs with a null parameter.
                                                                                            await SetNewQuanity(cartLineModel);
                                                                                            base.SetCartLineQuantityCommand.Execute(null);
                                                                                        });

        public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (cartLineModel) =>
                                                                                                {
                                                                                                    if (cartLineModel is null) return;

                                                                                                    // While the keyboard is visible, the first tap on
                                                                                                    // plus only hides the keyboard and does not change
                                                                                                    // the quantity.
                                                                                                    if (IsKeyboardVisible)
                                                                                                    {
                                                                                                        HideKeyboardCommand.Execute(null);
                                                                                                        return;
                                                                                                    }

                                                                                                    await _popupService.LoadingIndicator(async () =>
                                                                                                    {
                                                                                                        // The service receives QuantityDiff plus one: a line
                                                                                                        // with a diff of 2 sends 3, not a step of 1.
                                                                                                        await _countListService.AddItemToCountList(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff + 1m);
                                                                                                    });

                                                                                                });

        public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand => new(async (cartLineModel) =>
                                                                                        {
                                                                                            if (cartLineModel is null) return;

                                                                                            // The same keyboard rule as the plus command applies
                                                                                            // here.
                                                                                            if (IsKeyboardVisible)
                                                                                            {
                                                                                                HideKeyboardCommand.Execute(null);
                                                                                                return;
                                                                                            }

                                                                                            // Lowering a line whose Quantity is 1 and
                                                                                            // QuantityDiff is 0 removes the line instead of
                                                                                            // sending a diff of -1.
                                                                                            if (cartLineModel.Quantity.Quantity is 1 && cartLineModel.Quantity.QuantityDiff is 0)
                                                                                            {
                                                                                                await _popupService.LoadingIndicator(async () =>
                                                                                                {
                                                                                                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                                                                                                });

                                                                                                return;
                                                                                            }
                                                                                            await _popupService.LoadingIndicator(async () =>
                                                                                            {
                                                                                                // Sends QuantityDiff minus one: a diff of 2 sends 1,
                                                                                                // and a diff of 0 sends -1 when Quantity is not 1.
                                                                                                await _countListService.AddItemToCountList(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff - 1m);
                                                                                            });

                                                                                        });

        /// <summary>
        /// Sends the line's current QuantityDiff, not NewQuantity, to the service under the loading
        /// indicator. Callers await the returned task.
        /// </summary>
        private Task SetNewQuanity(ItemCartLineModel cartLineModel)
        {
            return _popupService.LoadingIndicator(async () =>
            {
                await _countListService.AddItemToCountList(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff);
            });
        }

        /// <summary>
        /// Disposes only the cart subscription, and does nothing if no subscription was set.
        /// </summary>
        public override void Dispose()
        {
            CartSubscription?.Dispose();
        }

        /// <summary>
        /// This page accepts only count list carts and rejects every other cart type.
        /// </summary>
        public override bool IsCartCompatible(ItemCartModel cart)
        {
            return cart is CountListCartModel;
        }

        /// <summary>
        /// Adds an item. A null item is ignored, items in several shelf locations open the
        /// per-shelf sheet, and other items are sent to the service with a count of 1.
        /// </summary>
        public override AsyncCommand<SimpleItem> AddItemCommand => new(async (item) =>
                                                                {
                                                                    if (item is null) return;

                                                                    // Matches the cart line by item id. FirstOrDefault
                                                                    // takes the first match if several lines share an
                                                                    // id.
                                                                    var cartline = Cart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);
                                                                    List<QuantityPerShelfLocation>? countListShelfLoction = null;

                                                                    // An existing count list line supplies its own shelf
                                                                    // quantities, so items already in the cart need no
                                                                    // service lookup.
                                                                    if (cartline is not null and CountListCartLineModel countListCartLine)
                                                                    {
                                                                        countListShelfLoction = countListCartLine.ShelfLocationsQty;
                                                                    }

                                                                    // The service is queried only when no cached list
                                                                    // was found. A cached empty list is kept as it is
                                                                    // and leads to the plain add of 1.
                                                                    countListShelfLoction ??= (await _countListService.GetQuantityPerShelf(item.Id)).Select(QuantityPerShelfLocation.FromBackend).ToList();

                                                                    // The null-conditional Count sends a null list to
                                                                    // the else branch.
                                                                    if (countListShelfLoction?.Count > 1)
                                                                    {
                                                                        await GetShelfLocationAndOpenQuanitityBottomSheet(item, countListShelfLoction);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Zero or one shelf location, such as an empty
                                                                        // service result, adds a count of 1 directly,
                                                                        // without a loading indicator.
                                                                        await _countListService.AddItemToCountList(item.Id, 1);
                                                                    }
                                                                });

        /// <summary>
        /// Opens the per-shelf quantity sheet for an item, filling it with the shelf list and with
        /// the summed quantity as the previous value.
        /// </summary>
        private async Task GetShelfLocationAndOpenQuanitityBottomSheet(SimpleItem item, List<QuantityPerShelfLocation> shelfLocationsQty)
        {
            await _popupService.PushAsync((QuantityPerShelfLocationBottomsheetModel pageModel)
                                             =>
            {
                pageModel.IsCountGroup = false;
                pageModel.TitleText = item.Name;
                pageModel.Item = item;
                pageModel.ShelvesQuantity = shelfLocationsQty;
                // Sum skips null ItemQuantity entries, so 2, null and 5 give 7. The fallback of 0
                // covers a null result.
                pageModel.PrevQuantity = shelfLocationsQty.Sum(x => x.ItemQuantity) ?? 0;
            });
        }

        /// <summary>
        /// Refreshes line prices through the service under a loading indicator, then recomputes
        /// TotalPrice with CalculatePriceOfCart.
        /// </summary>
        public override async Task UpdateCartLinePrices()
        {
            await _popupService.LoadingIndicator(_countListService.UpdateCartLinePrices);
            TotalPrice = CalculatePriceOfCart();
        }
    }
}
