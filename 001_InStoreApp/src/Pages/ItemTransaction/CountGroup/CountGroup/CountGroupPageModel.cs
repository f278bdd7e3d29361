/*
 * Drives the count-from-list screen. It mirrors the shared cart from app state, splits the cart's
 * lines into counted and not-counted sections, and turns user actions and scans into calls on the
 * count group service. Service calls do not edit the lists here. The updated cart comes back
 * through the StateChanged subscription made in Initialize, which assigns Cart and so runs
 * RecountLine. RecountLine refreshes the section counts and lists, then reapplies the current
 * filter to DisplayedLines. Every command property builds a new command on each read, so the
 * commands keep no state of their own.
 */
using System.Reactive.Linq;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Cart.Section;
using InStoreApp.Models.CountGroup;
using InStoreApp.Pages.ItemTransaction.CountGroup.FinishCountGroup;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.PopupService.BottomSheets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Mopups.Interfaces;
using InStoreApp.Services.Configuration.QuickActions;

namespace InStoreApp.Pages.ItemTransaction.CountGroup.CountGroup;

public class CountGroupPageModel : ItemTransactionPageModel
{
    private readonly ICountGroupService _countGroupService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    private readonly IAppState _appState;

    /// <summary>
    /// Starts as an empty list so bindings never see null before the first filter runs.
    /// </summary>
    private IList<CountGroupCartLineModel> _displayedLines;

    public CountGroupPageModel(IAppState appState, IItemDetailsService itemDetailsService,
        ICountGroupService countGroupService, INavigationService navigationService, IPopupService popupService,
        IScannerService scanner, IQuickActionsManager quickActionsManager) 
        : base(appState, scanner, navigationService, popupService, itemDetailsService, quickActionsManager)
    {
        _countGroupService = countGroupService;
        _navigationService = navigationService;
        _popupService = popupService;
        _appState = appState;
        _displayedLines = new List<CountGroupCartLineModel>();
        // Section headers whose Count values are filled in later by RecountLine; their names are
        // localized once, when the page model is built.
        NotProcessed = new LineSectionModel
        {
            LineSection = LineSectionGroup.NotProcessed,
            Name = LanguageService.Instance["NotCounted"]
        };
        NotProcessedLines = new List<CountGroupCartLineModel>();
        
        Processed = new LineSectionModel
        {
            LineSection = LineSectionGroup.Processed,
            Name = LanguageService.Instance["Action_Counted"]
        };
        ProcessedLines = new List<CountGroupCartLineModel>();
        
        All = new LineSectionModel
        {
            LineSection = LineSectionGroup.All,
            Name = LanguageService.Instance["All"]
        };
    }

    /// <summary>
    /// Resolved through LanguageService on every read, unlike the section names fixed in the
    /// constructor.
    /// </summary>
    public string Title => LanguageService.Instance["Transaction_CountFromList"];
    public string Action => LanguageService.Instance["Action_Counted"];
    public string ChangeSection => LanguageService.Instance["Action_Counted"];

    /// <summary>
    /// Hides the base Cart and reads the shared _cart field as a CountGroupCartModel. The setter
    /// recounts only when SetProperty sees a different reference, so assigning the same cart
    /// instance again does not refresh the sections.
    /// </summary>
    public new CountGroupCartModel Cart
    {
        get => (CountGroupCartModel) _cart;
        set 
        {
            if (SetProperty(ref _cart, value))
            {
                RecountLine();
            }
        }
    }

    public IList<CountGroupCartLineModel> DisplayedLines
    {
        get => _displayedLines;
        set => SetProperty(ref _displayedLines, value);
    }

    /// <summary>
    /// True when every line is counted; Enumerable.All also returns true for a cart with no lines.
    /// </summary>
    public bool CanGoNext => Cart.Lines.All(x => x.IsCounted);
    public LineSectionGroup CurrentlySelectedLineGroup { get; set; }

    //Lines grouped by section
    public LineSectionModel NotProcessed { get; set; }
    public List<CountGroupCartLineModel> NotProcessedLines { get; set; }
    public LineSectionModel Processed { get; set; }
    public List<CountGroupCartLineModel> ProcessedLines { get; set; }
    public LineSectionModel All { get; set; }

    /// <summary>
    /// Maps the chosen section to its list. Processed and NotProcessed use the lists built by
    /// RecountLine, and All uses Cart.Lines itself. The two explicit notifications also fire when
    /// the same list instance is assigned again, which SetProperty alone would skip.
    /// </summary>
    public Command<LineSectionGroup> FilterListByLineGroupCommand => new(model =>
    {
        switch (model)
        {
            case LineSectionGroup.Processed:
                CurrentlySelectedLineGroup = LineSectionGroup.Processed;
                DisplayedLines = ProcessedLines;
                break;
            case LineSectionGroup.NotProcessed:
                CurrentlySelectedLineGroup = LineSectionGroup.NotProcessed;
                DisplayedLines = NotProcessedLines;
                break;
            case LineSectionGroup.All:
                CurrentlySelectedLineGroup = LineSectionGroup.All;
                DisplayedLines = Cart.Lines;
                break;
            default:
                throw new InvalidOperationException("Unsupported value of LineSectionGroup");
        }
        OnPropertyChanged(nameof(CurrentlySelectedLineGroup));
        OnPropertyChanged(nameof(DisplayedLines));
    });

    /// <summary>
    /// While any line is uncounted, shows an information popup and stops. Otherwise it navigates to
    /// the finish page under the loading indicator.
    /// </summary>
    public AsyncCommand FinishCartCommand => new(async () =>
    {
        if (!CanGoNext)
        {
            await _popupService
                .DisplayInformationPopup(LanguageService.Instance["Error"],
                    LanguageService.Instance["EmptyCartMessage_CountGroup"],
                    LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _navigationService.NavigateTo<FinishCountGroupPageModel>();
        });
    });
    public AsyncCommand DeleteCartCommand => new(async () =>
    {
        // One variable holds first the user's choice and then the service result, so the page goes
        // back only when both are true; declining, or a cancel that does not return true, leaves
        // the page open.
        var response = await _popupService
            .DisplayDecisionPopup(LanguageService.Instance["CancelCart_CountGroup"],
                LanguageService.Instance["CancelCartMessage_CountGroup"],
                LanguageService.Instance["Ok"],
                LanguageService.Instance["Close"]);

        if (response == true)
        {
            response = await _countGroupService.CancelCountGroupCart();
        }
        
        if (response == true)
        {
            await _navigationService.GoBack();
        }
    });
    public AsyncCommand BackCommand => new(async () =>
    {
        var response = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["PutOnHold"],
            LanguageService.Instance["PutOnHoldMessage_CountGroup"],
            LanguageService.Instance["PutOnHold"],
            LanguageService.Instance["Cancel"]
        );
        
        // Same two-step check as DeleteCartCommand, with pausing instead of cancelling.
        if (response == true)
        {
            response = await _countGroupService.PauseCountCroupCart();
        }
        
        if (response == true)
        {
            await _navigationService.GoBack();
        }
    });
    
    /// <summary>
    /// Places two page-specific actions ahead of the base class buttons, which are spread in after
    /// them.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons => [
        new BottomSheetButtonModel
        {
            IconFont = "\uE145",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["AddItem"],
            ClickCommand = new AsyncCommand(async () =>
            {
                await SearchForItemCommand.ExecuteAsync();
                await _popupService.PopAsync();
            })
        },
        new BottomSheetButtonModel
        {
            IconFont = "\uE035",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["PutOnHold"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Unlike BackCommand, this path asks for no confirmation and closes the sheet and
                // goes back whatever the pause call returns.
                await _countGroupService.PauseCountCroupCart();
                await _popupService.PopAsync();
                await _navigationService.GoBack();
            })
        },
        ..base.SettingsButtons
    ];
    
    public Command<CartLineModel> ExpandCommand => new(cartLineModel =>
    {
        // Only uncounted count-group lines expand or collapse; counted lines and other line types
        // are ignored.
        if(cartLineModel is CountGroupCartLineModel line && !line.IsCounted) 
            line.Expanded = !line.Expanded;
    });
    
    public AsyncCommand<CountGroupCartLineModel> ChangeGroupCommand => new(async cartLine =>
    {
        if(cartLine is null) return;
        // Sends a quantity change of 0 together with the inverse of IsCounted; the item sheet
        // offers this only for counted lines, so from there the flag is false.
        await _countGroupService.AddItemToCountGroupCart(cartLine.Gtin, 0, !cartLine.IsCounted);
    });
    
    public AsyncCommand<CartLineModel> DeleteItemCommand => new(async countListCartLine =>
    {
        if(countListCartLine is null) return;
        await _popupService.LoadingIndicator(async () =>
        {
            // The list is not edited here; the new cart arrives through the state subscription.
            await _countGroupService.RemoveItemFromCountGroupCart(countListCartLine.Gtin, 1, false);
        });
    });
    
    public AsyncCommand<CartLineModel> ItemSettingsCommand => new(async cartLine =>
    {
        if (cartLine is CountGroupCartLineModel countGroupCartLine)
        {
            if(cartLine is null) return;

            // Builds the action sheet for one line: item details always, delete only for lines
            // that are not external, and the not-counted action only for lines already counted.
            await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
            {
                var actionButtons = new List<BottomSheetButtonModel>();

                actionButtons.Add(new BottomSheetButtonModel
                {
                    IconFont = "\uE9A9",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["ViewItemDetails"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await GoToItemDetailsCommand.ExecuteAsync(countGroupCartLine);
                    })
                });
                
                if (!countGroupCartLine.IsExternal)
                {
                    actionButtons.Add(new BottomSheetButtonModel
                    {
                        IconFont = "\uE872",
                        IconColor = AppColors.PrimaryDefault,
                        Text = LanguageService.Instance["DeleteItem"],
                        ClickCommand = new AsyncCommand(async () =>
                        {
                            await _popupService.LoadingIndicator(async () =>
                            {
                                await DeleteItemCommand.ExecuteAsync(cartLine);
                                // Closes the sheet once the delete has finished.
                                await _popupService.PopAsync();
                            });
                        })
                    });
                }

                if (countGroupCartLine.IsCounted)
                {
                    actionButtons.Add(new BottomSheetButtonModel
                    {
                        IconFont = "\uE872",
                        IconColor = AppColors.PrimaryDefault,
                        Text = LanguageService.Instance["NotCounted"],
                        ClickCommand = new AsyncCommand(async () =>
                        {
                            await _popupService.LoadingIndicator(async () =>
                            {
                                await ChangeGroupCommand.ExecuteAsync(countGroupCartLine);
                                await _popupService.PopAsync();
                            });
                        })
                    });
                }

                actionModel.ActionButtons = actionButtons;
            });
        }
    });

    public AsyncCommand<CartLineModel> SetCartLineQuantityCommand => new(async cartLineModel =>
    {
        // Nothing happens for a null line or when the edited quantity equals the current one.
        if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            return;


        // An edited quantity of zero removes the line instead of sending a quantity change.
        if (cartLineModel.Quantity.NewQuantity == 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            });
        }
        else
        {
            await SetNewQuanity(cartLineModel);
        }
    });

    public AsyncCommand<CartLineModel> IncreaseCartLineQuantityCommand => new(async cartLine =>
    {
        if (cartLine is null) return;

        // Sends +1 without a loading indicator, unlike the decrease path.
        await _countGroupService.AddItemToCountGroupCart(cartLine.Gtin, 1, false);
    });


    public AsyncCommand<CartLineModel> DecreaseCartLineQuantityCommand => new(async cartLine =>
    {
        if (cartLine is null) return;

        // Example: Quantity 1 with QuantityDiff 0 sends nothing, so the stepper cannot take a line
        // to zero. Quantity 2, or Quantity 1 with a nonzero diff, sends a change of -1.
        if (cartLine.Quantity.Quantity != 1 || cartLine.Quantity.QuantityDiff != 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await _countGroupService.AddItemToCountGroupCart(cartLine.Gtin, -1, false);
            });
        }
    });

    public override void ScannerOnOnItemScanned(object sender, ItemScanned e)
    {
        // Only non-null scan data is used; each scan adds a quantity of 1.
        if (e.Data is { } searchResult)
        {
            // The handler is synchronous, so the service call is started and not awaited;
            // SafeFireAndForget lets it run to completion on its own.
            _popupService.LoadingIndicator(async () =>
            {
                await _countGroupService.AddItemToCountGroupCart(searchResult, 1, false);
            }).SafeFireAndForget();
        }
    }

    /// <summary>
    /// Sends the line's QuantityDiff as the change rather than NewQuantity, so the service receives
    /// a delta.
    /// </summary>
    private Task SetNewQuanity(CartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await _countGroupService.AddItemToCountGroupCart(cartLineModel.Gtin, cartLineModel.Quantity.QuantityDiff,
                false);
        });
    }

    public override void Initialize()
    {
        base.Initialize();
        // Disposing the old subscription first keeps repeated Initialize calls from stacking
        // handlers that would each assign Cart.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // Empty states are skipped, so the subscription never sets Cart to null.
            if (state.State is null)
            {
                return;
            }
            // Assigning Cart runs RecountLine through the setter when the reference has changed.
            Cart = (CountGroupCartModel)state.State;
        });
        // Recounts the cart already present. This reads Cart.Lines, so Cart must be set before
        // Initialize runs.
        RecountLine();
    }

    /// <summary>
    /// Example: five lines with two counted give Processed 2, NotProcessed 3 and All 5. Both
    /// section lists are rebuilt as new lists on each call.
    /// </summary>
    public void RecountLine()
    {
        Processed.Count = Cart.Lines.Count(x => x.IsCounted);
        ProcessedLines = Cart.Lines.Where(x => x.IsCounted).ToList();
        
        NotProcessed.Count = Cart.Lines.Count(x => !x.IsCounted);
        NotProcessedLines = Cart.Lines.Where(x => !x.IsCounted).ToList();
        
        All.Count = Cart.Lines.Count;
        
        // The section objects keep their references while their Count changes, so their property
        // names are raised explicitly.
        OnPropertyChanged(nameof(All));
        OnPropertyChanged(nameof(Processed));
        OnPropertyChanged(nameof(NotProcessed));

        // Reapplies the current filter so DisplayedLines points at the freshly built list rather
        // than the previous one; a selected group outside the three sections throws here.
        FilterListByLineGroupCommand.Execute(CurrentlySelectedLineGroup);
    }
}
