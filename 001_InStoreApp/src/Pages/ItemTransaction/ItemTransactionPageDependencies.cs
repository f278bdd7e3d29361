/*
 * Bundles the eight services that item transaction page models need into one object. A page model
 * constructor, such as the one GoodsReceivalPackageDonePageModel passes to its base, then takes a
 * single argument and reads each service through a property. The constructor stores each reference
 * as passed, and every property returns that stored reference, so all consumers of one instance
 * share the same services.
 */
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction;
public class ItemTransactionPageDependencies
{
    private readonly IAppState appState;
    private readonly IScannerService scannerService;
    private readonly INavigationService navigationService;
    private readonly IPopupService popupService;
    private readonly IItemDetailsService itemDetailsService;
    private readonly IQuickActionsManager quickActionsManager;
    private readonly IItemIdentifierResolver itemIdentifierResolver;
    /// <summary>
    /// Holds the IItemTransactionService, which is exposed under the name ItemAddition rather than
    /// by its type name.
    /// </summary>
    private readonly IItemTransactionService itemAddition;

    /// <summary>
    /// Accepts the arguments in the same order as the fields are declared; nothing is validated, so
    /// a null argument is kept and only surfaces when its property is read.
    /// </summary>
    public ItemTransactionPageDependencies(IAppState appState, IScannerService scannerService, INavigationService navigationService, IPopupService popupService, IItemDetailsService itemDetailsService, IQuickActionsManager quickActionsManager, IItemIdentifierResolver itemIdentifierResolver, IItemTransactionService itemAddition)
    {
        this.appState = appState;
        this.scannerService = scannerService;
        this.navigationService = navigationService;
        this.popupService = popupService;
        this.itemDetailsService = itemDetailsService;
        this.quickActionsManager = quickActionsManager;
        this.itemIdentifierResolver = itemIdentifierResolver;
        this.itemAddition = itemAddition;
    }

    public IAppState AppState => appState;
    public IScannerService ScannerService => scannerService;
    public INavigationService NavigationService => navigationService;
    public IPopupService PopupService => popupService;
    public IItemDetailsService ItemDetailsService => itemDetailsService;
    public IQuickActionsManager QuickActionsManager => quickActionsManager;
    public IItemIdentifierResolver ItemIdentifierResolver => itemIdentifierResolver;
    public IItemTransactionService ItemAddition => itemAddition;
}
