/*
 * Bundles the services a transaction page model needs into one object, so a page model takes a
 * single constructor argument instead of ten. StorageTransactionPageModel passes the bundle to its
 * base constructor and also keeps it, so its subclasses can reach the popup service, the
 * navigation service and the popup manager directly.
 */
using CommunityToolkit.Maui.Core;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ReasonCode;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Runtime.CompilerServices;
using InStoreApp.Infrastructure.Popup;

namespace InStoreApp.Pages.Transaction.ItemTransaction;

public class TransactionPageDependencies
{
    /// <summary>
    /// Stores each argument without a null check, so a null service is only noticed when a page
    /// model first uses it.
    /// </summary>
    public TransactionPageDependencies(
        IAppState appState,
        IScannerService scannerService,
        INavigationService navigationService,
        IPopupService popupService,
        IItemDetailsService itemDetailsService,
        IQuickActionsManager quickActionsManager,
        IItemIdentifierResolver itemIdentifierResolver,
        IItemTransactionService itemAddition,
        IReasonCodeService reasonCodeService,
        ISamplePopups popupManager)
    {
        AppState = appState;
        ScannerService = scannerService;
        NavigationService = navigationService;
        PopupService = popupService;
        ItemDetailsService = itemDetailsService;
        QuickActionsManager = quickActionsManager;
        ItemIdentifierResolver = itemIdentifierResolver;
        // The transaction service is exposed as ItemAddition, not under its type's name, so
        // callers must use that property name.
        ItemAddition = itemAddition;
        ReasonCodeService = reasonCodeService;
        PopupManager = popupManager;
    }

    /// <summary>
    /// All properties are get-only and set once in the constructor, so the bundle cannot be rewired
    /// after a page model receives it.
    /// </summary>
    public IAppState AppState { get; }
    public IScannerService ScannerService { get; }
    public INavigationService NavigationService { get; }
    public IPopupService PopupService { get; }
    public IItemDetailsService ItemDetailsService { get; }
    public IQuickActionsManager QuickActionsManager { get; }
    public IItemIdentifierResolver ItemIdentifierResolver { get; }
    public IItemTransactionService ItemAddition { get; }

    public IReasonCodeService ReasonCodeService { get; }

    /// <summary>
    /// PrepareShipmentPageModel uses this to ask for confirmation before it puts a cart on hold.
    /// </summary>
    public ISamplePopups PopupManager { get; }
}
