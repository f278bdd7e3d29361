/*
 * Finishes a count-group transaction by viewing the shared cart as a CountGroupCartModel. Confirm
 * runs three steps in order: the base CheckComment, then the service's cart confirmation, then
 * navigation to the adjust-stock done page. A false result at any step stops the rest.
 * DeleteCartCommand asks through a decision popup, cancels the cart through the service, and
 * returns home through the base BackToHomePage command only if both succeed.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Exceptions;
using InStoreApp.Infrastructure.State;
using InStoreApp.Init;
using InStoreApp.Models.Cart;
using InStoreApp.Models.CountGroup;
using InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockDone;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using InStoreBackend.Client.InStoreBackend.Client.Model;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Runtime.CompilerServices;

namespace InStoreApp.Pages.ItemTransaction.CountGroup.FinishCountGroup;

public class FinishCountGroupPageModel : FinishTransactionPageModel
{
  private readonly ICountGroupService _countGroupService;
  private readonly IAppState _appState;
  private readonly INavigationService _navigationService;
  private readonly IPopupService _popupService;

  public FinishCountGroupPageModel(IAppState appState, ICountGroupService countGroupService, INavigationService navigationService, IPopupService popupService,
    IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
  {
    _countGroupService = countGroupService;
    _appState = appState;
    _navigationService = navigationService;
    _popupService = popupService;
  }

  public string Title => LanguageService.Instance["Transaction_CountFromList"];
  public string MadeBy => LanguageService.Instance["CountedBy"];

  /// <summary>
  /// Casts the base _cart field, so a null cart reads as null. Unlike the base Cart setter, this
  /// setter does not reset DisplayedLines.
  /// </summary>
  public new CountGroupCartModel Cart
  {
    get => (CountGroupCartModel)_cart;
    set => SetProperty(ref _cart, value);
  }

  /// <summary>
  /// A new command is built on each read. A false from the comment check keeps the service from
  /// being called, and a false from the service keeps the page from navigating.
  /// </summary>
  public ICommand Confirm => new AsyncCommand(async () =>
  {
    var confirmed = await CheckComment();

    if (confirmed)
      confirmed = await _countGroupService.ConfirmCountGroupCart();

    if (confirmed)
      await _navigationService.NavigateTo<AdjustStockDonePageModel>();
  });

  public override AsyncCommand DeleteCartCommand => new(async () =>
  {
    var deleteCart = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_CountGroup"],
      LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);

    // The popup result is a nullable bool, and null is treated like a refusal. The same variable
    // then holds the service result, so the second check covers both answers.
    if (deleteCart ?? false)
    {
      deleteCart = await _countGroupService.CancelCountGroupCart();
    }

    if (deleteCart ?? false)
    {
      BackToHomePage.Execute(null);
    }
  });
}
