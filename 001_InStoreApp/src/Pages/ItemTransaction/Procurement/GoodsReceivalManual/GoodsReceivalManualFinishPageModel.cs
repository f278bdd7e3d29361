/*
 * Finishes a manual goods-receipt transaction by viewing the shared cart as a
 * GoodsReceivalManualCartModel. The overridden Confirm waits briefly, checks the comment through
 * the base class, and asks the service to complete the goods receipt. It navigates to the done
 * page only when every step reports true.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Exceptions;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.GoodsReceival;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.GoodsReceivalManual;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual;

public class GoodsReceivalManualFinishPageModel : FinishTransactionPageModel
{
  private readonly IGoodsReceivalManualService _goodsReceivalService;
  private readonly IAppState _appState;
  private readonly INavigationService _navigationService;

  public GoodsReceivalManualFinishPageModel(IAppState appState, IGoodsReceivalManualService goodsReceivalService, INavigationService navigationService,
    IPopupService popupService, IQuickActionsManager quickActionsManager) : base(appState, navigationService, popupService, quickActionsManager)
  {
    _goodsReceivalService = goodsReceivalService;
    _appState = appState;
    _navigationService = navigationService;
  }

  public string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];

  /// <summary>
  /// Casts the base _cart field, so a null cart reads as null. This setter does not reset
  /// DisplayedLines as the base Cart setter does.
  /// </summary>
  public new GoodsReceivalManualCartModel Cart
  {
    get => (GoodsReceivalManualCartModel)_cart;
    set => SetProperty(ref _cart, value);
  }

  public override ICommand Confirm => new AsyncCommand(async () =>
  {
    await Task.Delay(100); // Workaround to avoid double click on the button because of delays in the bindings
    // A false result here skips the service call, and a false result from the service skips the
    // navigation.
    bool confirmed = await CheckComment();

    if (confirmed)
      confirmed = await _goodsReceivalService.CompleteGoodsReceival();

    if (confirmed)
      await _navigationService.NavigateTo<GoodsReceivalManualDonePageModel>();
  });
}
