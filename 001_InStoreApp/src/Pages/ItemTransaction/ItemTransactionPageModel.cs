/*
 * Base page model for the item-transaction cart pages. It mirrors the app-state cart: Initialize
 * subscribes to cart changes, and the Cart setter resets DisplayedLines to the new cart's lines.
 * Most commands are virtual no-ops for subclasses to override. It also builds the settings bottom
 * sheet, which holds a quick-action toggle and a cancel-cart button, and opens item details behind
 * a loading indicator. Scanner events are attached in OnAppearing and detached in OnDisappearing,
 * and Dispose releases the cart subscription.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Bootomsheets.ItemSearch;
using InStoreApp.Exceptions;
using InStoreApp.Infrastructure.DataTransferObjects;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Cart.Section;
using InStoreApp.Pages.ItemDetails;
using InStoreApp.Resources;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.Language;
using InStoreBackend.Client.InStoreBackend.Client;
using InStoreBackend.Client.InStoreBackend.Client.Model;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Device.Outbound;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.PopupService.BottomSheets;
using LibMobileMaui.Repositories;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Mopups.Interfaces;

namespace InStoreApp.Pages.ItemTransaction
{
  public class ItemTransactionPageModel : ObservableObject, IInitialize, IDisposable, IPageLifecycleAware
  {
    private readonly IAppState _appState;
    private readonly IScannerService _scannerService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    private readonly IItemDetailsService _itemDetailsService;
    private readonly IQuickActionsManager _quickActionsManager;
    public IDisposable CartSubscription;
    private IList<CartLineModel> _displayedLines;
    private LineSectionGroup? _currentlySelectedLineGroup = LineSectionGroup.NotProcessed;
    protected CartModel? _cart;
    protected string _searchText = String.Empty;
    protected bool _canGoNext = true;

    public virtual string Title => LanguageService.Instance["Cart"];
    public virtual string Action => LanguageService.Instance["Action"];
    public virtual string SubTitle => String.Empty;
    public virtual string ChangeSection => String.Empty;
    /// <summary>
    /// Falls back to StockTaking when the app state has no cart. With no cart, for example, the
    /// cancel button looks up the key "CancelCart_StockTaking".
    /// </summary>
    public TransactionType Transactiontype => _appState.Cart.State?.TransactionType ?? TransactionType.StockTaking;
    public bool T { get; set; }

    public virtual String SearchText
    {
      get => _searchText;
      set => SetProperty(ref _searchText, value);
    }

    public CartModel? Cart
    {
      get => _cart;
      set
      {
        // SetProperty returns true only when the value changes, so DisplayedLines is reset only
        // when a different cart is assigned. The cart must be non-null, because Cart! is
        // dereferenced. Initialize's subscription skips null states before assigning.
        if (SetProperty(ref _cart, value))
        {
          DisplayedLines = Cart!.Lines;
        }
      }
    }

    public IList<CartLineModel> DisplayedLines
    {
      get => _displayedLines;
      set => SetProperty(ref _displayedLines, value);
    }

    public bool CanGoNext
    {
      get => _canGoNext;
      set => SetProperty(ref _canGoNext, value);
    }

    /// <summary>
    /// Computed from Cart, so it throws when no cart is set and raises no change notification of
    /// its own. Initialize raises one explicitly.
    /// </summary>
    public IList<CartLineModel>? CartLines => Cart!.Lines;

    public LineSectionModel NotProcessed { get; set; }
    public LineSectionModel Processed { get; set; }

    public LineSectionModel All { get; set; }

    public LineSectionGroup? CurrentlySelectedLineGroup
    {
      get => _currentlySelectedLineGroup;
      set => SetProperty(ref _currentlySelectedLineGroup, value);
    }

    /// <summary>
    /// Each getter builds a new command on every read. Subclasses replace these empty bodies with
    /// overrides.
    /// </summary>
    public virtual ICommand FilterListByLineGroupCommand => new Command(() => { });
    public virtual ICommand ClearSearchCommand => new Command(() => { });
    public virtual ICommand SearchCommand => new Command(() => { });
    public virtual ICommand FinishCartCommand => new Command(() => { });
    public virtual ICommand CheckAllCartCommand => new Command(() => { });
    public virtual AsyncCommand DeleteCartCommand => new AsyncCommand(() => Task.CompletedTask);
    public virtual ICommand AddItemCommand => new Command(() => { });
    public virtual ICommand ScanCommand => new Command(() => { });

    public virtual AsyncCommand BackCommand => new AsyncCommand(async () =>
    {
      await _navigationService.GoBack();
    });

    /// <summary>
    /// SettingsButtons is rebuilt on each call, so the quick-action button matches the current
    /// quick-action list when the sheet opens.
    /// </summary>
    public virtual ICommand SettingsCommand => new AsyncCommand(async () =>
    {
      await _popupService.PushAsync<ActionsBottomSheetViewModel>(action => { action.ActionButtons = SettingsButtons; });
    });

    public virtual ICommand ChangeGroupCommand => new Command(() => { });

    public AsyncCommand SearchForItemCommand => new(async () =>
    {
      await _popupService.PushAsync<ItemSearchBottomsheetModel>(pageModel =>
      {
        pageModel.ResultsText = LanguageService.Instance["Results"];
        // Takes the first sorting option, so SortingOptions must hold at least one entry.
        pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
      });
    });

    /// <summary>
    /// Returns a list with a single button. Its click fetches the line's item details behind the
    /// loading indicator. On success it closes the top popup and navigates to the item details
    /// page, and on a null response it shows an error popup.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(CartLineModel cartLineModel)
    {
      BottomSheetButtonModel[] button =
      {
        new()
        {
          IconFont = "\uE9A9",
          IconColor = AppColors.PrimaryDefault,
          Text = AppResources.ViewItemDetails,
          ClickCommand = new AsyncCommand(async () =>
          {
            await _popupService.LoadingIndicator(async () =>
            {
              ItemDetailDto? response = await _itemDetailsService.GetItemDetails(cartLineModel.Gtin);
              if (response != null)
              {
                // The pop and the navigation are queued on the main thread and not awaited, so the
                // loading-indicator callback returns before they finish.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                  _popupService.PopAsync().SafeFireAndForget();
                  _navigationService.NavigateTo<ItemDetailsPageModel>().SafeFireAndForget();
                });
              }
              else
              {
                await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["ErrorItemDetails"], LanguageService.Instance["Ok"]);
              }
            });
          })
        }
      };
      return button.ToList();
    }

    /// <summary>
    /// Does the same as the bottom-sheet button, but a null line is ignored.
    /// </summary>
    public AsyncCommand<CartLineModel> GoToItemDetailsCommand => new(async cartLineModel =>
    {
      if (cartLineModel is null)
        return;

      await _popupService.LoadingIndicator(async () =>
      {
        ItemDetailDto? response = await _itemDetailsService.GetItemDetails(cartLineModel.Gtin);
        if (response != null)
        {
          MainThread.BeginInvokeOnMainThread(() =>
          {
            _popupService.PopAsync().SafeFireAndForget();
            _navigationService.NavigateTo<ItemDetailsPageModel>().SafeFireAndForget();
          });
        }
        else
        {
          await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["ErrorItemDetails"], LanguageService.Instance["Ok"]);
        }
      });
    });

    public Command<CartLineModel> ExpandCommand => new((CartLineModel cartLineModel) =>
    {
      // For manual goods receipt, tapping a line opens item settings through the subclass's
      // ItemSettingsCommand. For any other type it toggles the line's Expanded flag.
      if (_appState?.Cart?.State?.TransactionType == TransactionType.GoodsReceivalManual)
      {
        ItemSettingsCommand.Execute(cartLineModel);
      }
      else
      {
        cartLineModel.Expanded = !cartLineModel.Expanded;
      }
    });

    public virtual String TransactionPlaceholderText { get; set; }

    public virtual List<BottomSheetButtonModel> SettingsButtons => CreateSettingsButtons().ToList();

    /// <summary>
    /// Yields the quick-action button first when there is one, and always yields the cancel-cart
    /// button last. The list therefore holds one or two buttons.
    /// </summary>
    private IEnumerable<BottomSheetButtonModel> CreateSettingsButtons()
    {
      var quickActionButton = CreateQuickActionButton();
      if (quickActionButton is not null)
      {
        yield return quickActionButton;
      }

      yield return new BottomSheetButtonModel()
      {
        IconFont = "\uE872",
        IconColor = AppColors.PrimaryDefault,
        Text = LanguageService.Instance[$"CancelCart_{Transactiontype}"],
        ClickCommand = new AsyncCommand(async () =>
        {
          // The subclass's delete command runs first, then the bottom sheet is closed. The sheet
          // closes whatever the user answered inside the delete flow.
          await DeleteCartCommand.ExecuteAsync();
          await _popupService.PopAsync();
        })
      };
    }

    public virtual ICommand DeleteItemCommand => new Command(() => { });
    public virtual ICommand AddOrRemoveAllCommand => new Command(() => { });

    public virtual ICommand ItemSettingsCommand => new Command(() => { });

    public virtual ICommand IncreaseCartLineQuantityCommand => new Command(() => { });
    public virtual ICommand DecreaseCartLineQuantityCommand => new Command(() => { });
    public virtual ICommand SetCartLineQuantityCommand => new Command(() => { });

    public virtual void Initialize()
    {
      // Disposes any earlier subscription so that repeated Initialize calls don't stack handlers.
      CartSubscription?.Dispose();
      CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
      {
        // A null cart state is ignored, so Cart keeps the last cart it had.
        if (state.State == null)
          return;
        Cart = state.State;
        OnPropertyChanged(nameof(CartLines));
      });
    }

    public virtual void Dispose()
    {
      CartSubscription?.Dispose();
    }

    public virtual void OnAppearing()
    {
      // Must be balanced by OnDisappearing. Two OnAppearing calls in a row would attach the
      // handler twice, and each scan would then be handled twice.
      _scannerService.OnItemScanned += ScannerOnOnItemScanned;
    }

    public virtual void OnDisappearing()
    {
      _scannerService.OnItemScanned -= ScannerOnOnItemScanned;
    }

    /// <summary>
    /// Scans are ignored unless a subclass overrides this handler.
    /// </summary>
    public virtual void ScannerOnOnItemScanned(object sender, ItemScanned e) { }

    /// <summary>
    /// Only raises change notifications for the three section properties, so bindings re-read
    /// whatever values they currently hold.
    /// </summary>
    public void RecountLine()
    {
      OnPropertyChanged(nameof(Processed));
      OnPropertyChanged(nameof(NotProcessed));
      OnPropertyChanged(nameof(All));
    }

    /// <summary>
    /// Has three outcomes. If the current transaction type is already a quick action, it returns a
    /// remove button. Otherwise, if fewer than 5 quick actions exist, it returns an add button.
    /// Otherwise it returns null. For example, 4 quick actions that don't include this type give an
    /// add button. With 5, none of them this type, it returns null and the sheet shows only the
    /// cancel button.
    /// </summary>
    protected BottomSheetButtonModel? CreateQuickActionButton()
    {
      var quickActions = _quickActionsManager.QuickActions.ToList();
      if (quickActions.Contains(Transactiontype))
      {
        return new BottomSheetButtonModel()
        {
          IconFont = "\uEA0B",
          IconColor = AppColors.PrimaryDefault,
          Text = LanguageService.Instance["QuickActions_Remove"],
          ClickCommand = new AsyncCommand(async () =>
          {
            await _quickActionsManager.RemoveQuickAction(Transactiontype);
            await _popupService.PopAsync();
          })
        };
      }

      if (quickActions.Count < 5)
      {
        return
          new BottomSheetButtonModel()
          {
            IconFont = "\uEA0B",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["QuickActions_Add"],
            ClickCommand = new AsyncCommand(async () =>
            {
              await _quickActionsManager.AddQuickAction(Transactiontype);
              await _popupService.PopAsync();
            })
          };
      }

      return null;
    }
  }
}
