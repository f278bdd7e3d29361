using AsyncAwaitBestPractices;
using BarcodeScanning;
using CommunityToolkit.Maui;
using InStoreApp.Bottomsheets.ItemDetails;
using InStoreApp.Bottomsheets.ItemSearch;
using InStoreApp.Bottomsheets.OrderPackageList;
using InStoreApp.Bottomsheets.OtherStoreStock;
using InStoreApp.Bottomsheets.Packaging;
using InStoreApp.Bottomsheets.PromotionPrice;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreApp.Bottomsheets.ScanStore;
using InStoreApp.Bottomsheets.SelectCountGroup;
using InStoreApp.Bottomsheets.ShelfLocations;
using InStoreApp.Bottomsheets.ShipmentStorageContent;
using InStoreApp.Bottomsheets.StorageSearch;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Bottomsheets.SubUnitQty;
using InStoreApp.Bottomsheets.SupplierSearch;
using InStoreApp.Bottomsheets.UserPreferences;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Authentication;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.Configuration;
using InStoreApp.Infrastructure.Cookies;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.HttpHandler;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.Providers;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.Settings;
using InStoreApp.Infrastructure.State;
using InStoreApp.Infrastructure.Telemetry;
using InStoreApp.Infrastructure.Timer;
using InStoreApp.Models.TransactionButtons;
using InStoreApp.Pages.Create;
using InStoreApp.Pages.Home;
using InStoreApp.Pages.ItemDetails;
using InStoreApp.Pages.ItemSearch;
using InStoreApp.Pages.Login;
using InStoreApp.Pages.Main;
using InStoreApp.Pages.Menu;
using InStoreApp.Pages.Preferences;
using InStoreApp.Pages.Scanner;
using InStoreApp.Pages.Settings;
using InStoreApp.Pages.Transaction.ItemTransaction;
#if ANDROID
using InStoreApp.Platforms.Android.Cookies;
using InStoreApp.Platforms.Android.HttpHandler;
#endif
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Authorization;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Configuration;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Inactivity;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.PriceInfo;
using InStoreApp.Services.PromotionPrice;
using InStoreApp.Services.ReasonCode;
using InStoreApp.Services.SearchItem;
using InStoreApp.Services.ShelfLocation;
using InStoreApp.Services.StockInfo;
using InStoreApp.Services.Store;
using InStoreApp.Services.StorageTransaction.PrepareShipment;
using InStoreApp.Services.StorageTransaction.Storage;
using InStoreApp.Views.Header;
using InStoreApp.Views.ItemDetailsPage;
using InStoreBackend.Client.AuthorizationApi;
using InStoreBackend.Client.CartApi;
using InStoreBackend.Client.ConfigurationApi;
using InStoreBackend.Client.CountGroupApi;
using InStoreBackend.Client.CountListApi;
using InStoreBackend.Client.GoodsReceivalManualApi;
using InStoreBackend.Client.GoodsReceivalOrderApi;
using InStoreBackend.Client.GoodsReceivalPackageApi;
using InStoreBackend.Client.InternalTransferApi;
using InStoreBackend.Client.ItemApi;
using InStoreBackend.Client.ItemListApi;
using InStoreBackend.Client.LoginApi;
using InStoreBackend.Client.PrepareShipmentApi;
using InStoreBackend.Client.PriceInfoApi;
using InStoreBackend.Client.PromotionPricesApi;
using InStoreBackend.Client.PurchaseOrderApi;
using InStoreBackend.Client.ReasonCodesApi;
using InStoreBackend.Client.ShelfLocationApi;
using InStoreBackend.Client.StockAdjustmentApi;
using InStoreBackend.Client.StockInfoApi;
using InStoreBackend.Client.StockTransactionApi;
using InStoreBackend.Client.StorageApi;
using InStoreBackend.Client.StoreApi;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.AppSettings;
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.Extensions;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Handlers;

namespace InStoreApp;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        // UseMauiApp must come first because it sets the root App type that the rest of the
        // builder configures; the other extensions only add services and handlers on top of it.
        MauiAppBuilder builder = MauiApp.CreateBuilder()
            .UseMauiApp<App>()
            .AddApplicationInsights()
            .UseBarcodeScanning()
            .UseMauiCommunityToolkit();

        // Singletons here live for the whole process. A singleton that takes a transient
        // dependency in its constructor keeps that one instance for the process lifetime, so check
        // lifetimes before adding constructor parameters to any singleton below.
        builder.Services.AddSingleton<IAppState, AppState>();

        // AppSettings is registered once under the extended interface, and the plain interface is
        // forwarded to it on the next line.
        builder.Services.AddSingleton<IAppSettingsExtended, AppSettings>();
        // Resolving through IAppSettingsExtended makes both interfaces return the same instance.
        // Registering AppSettings directly for IAppSettings would create a second, independent
        // instance, and a value set through one interface would not show up through the other.
        builder.Services.AddSingleton<IAppSettings>(sp => sp.GetRequiredService<IAppSettingsExtended>());

        builder.Services.AddSingleton<IEnvironmentManager, EnvironmentManager>();
        builder.Services.AddSingleton<IScannerService, ScannerService>();
        // The OIDC browser is transient, so each login flow gets a fresh instance rather than
        // reusing one from an earlier attempt.
        builder.Services.AddTransient<IdentityModel.OidcClient.Browser.IBrowser, WebAuthenticatorBrowser>();

        // Registered as ITelemetryInitializer so the Application Insights setup added above can
        // pick it up alongside any other initializers.
        builder.Services.AddSingleton<ITelemetryInitializer, InStoreTelemetryInitializer>();
        builder.Services.AddSingleton<IErrorPopupManager, ErrorPopupManager>();
        builder.Services.AddSingleton<ISamplePopups, SamplePopups>();

        // Authentication options are keyed by AuthenticationMethod. Resolving them needs the
        // matching key, and a method with no keyed registration here cannot be resolved.
        builder.Services
            .AddKeyedTransient<IAuthenticationOptions, EmailAuthenticationOptions>(AuthenticationMethod.Email);
        builder.Services
            .AddKeyedTransient<IAuthenticationOptions, CashierAuthenticationOptions>(AuthenticationMethod.Cashier);
        // The factory is a singleton, but the options it resolves are keyed transients, so each
        // lookup through it yields a new options object.
        builder.Services.AddSingleton<IAuthenticationOptionsFactory, KeyedAuthenticationOptionsFactory>();

        builder.Services.AddSingleton<IIdleTimer, IdleTimer>();

        // The system clock is registered as an instance so consumers depend on TimeProvider and
        // can be given a different provider without changing their code.
        builder.Services.AddSingleton(TimeProvider.System);
        builder.Services.AddSingleton<IMainThreadProvider, MainThreadProvider>();

        // The Android handler factory is the only IHttpMessageHandlerFactory registered, so every
        // handler built through it uses the Android-specific setup.
#if ANDROID
        builder.Services.AddSingleton<IHttpMessageHandlerFactory, AndroidHttpMessageHandlerFactory>();
#else
        builder.Services.AddSingleton<IHttpMessageHandlerFactory, HttpMessageHandlerFactory>();
#endif

        // The cookie manager, handler factory and client manager are all singletons, so cookie
        // state and handler configuration are shared across every HTTP client the app creates.
#if ANDROID
        builder.Services.AddSingleton<ICookieManager, AndroidCookieManager>();
#else
        builder.Services.AddSingleton<ICookieManager, CookieManager>();
#endif
        builder.Services.AddSingleton<IAuthenticationHelpers, AuthenticationHelpers>();
        builder.Services.AddSingleton<IAppHttpHandlerFactory, AppHttpHandlerFactory>();
        builder.Services.AddSingleton<IAppHttpClientManager, AppHttpClientManager>();
        // Each resolution asks the singleton manager for its client instead of constructing an
        // HttpClient. Client creation and reuse stay under the manager's control, while the API
        // clients below stay transient.
        builder.Services.AddTransient<HttpClient>(sp => sp.GetRequiredService<IAppHttpClientManager>().GetAppHttpClient());

        // LanguageService is registered by concrete type only, so it must be injected as
        // LanguageService, not through an interface. Its one instance is the one XAML binds to.
        builder.Services.AddSingleton(LanguageService.Instance);

        // Fully qualified to tell this popup service apart from other popup types imported in this
        // file.
        builder.Services.AddSingleton<LibMobileMaui.Infrastructure.PopupService.IPopupService,
            LibMobileMaui.Infrastructure.PopupService.PopupService>();

        // API clients are transient. Each consumer gets its own instance, and any shared state
        // belongs in the singleton HTTP client manager, not in the clients themselves.
        builder.Services.AddTransient<IConfigurationApiClient, ConfigurationApiClient>();

        builder.Services.AddTransient<IAuthorizationApiClient, AuthorizationApiClient>();

        builder.Services.AddTransient<ILoginApiClient, LoginApiClient>();

        builder.Services.AddTransient<IStoreApiClient, StoreApiClient>();

        builder.Services.AddTransient<IItemApiClient, ItemApiClient>();
        builder.Services.AddTransient<IStockInfoApiClient, StockInfoApiClient>();
        builder.Services.AddTransient<IPriceInfoApiClient, PriceInfoApiClient>();

        builder.Services.AddTransient<ICountListApiClient, CountListApiClient>();
        builder.Services.AddTransient<ICountGroupApiClient, CountGroupApiClient>();
        builder.Services.AddTransient<IReasonCodesApiClient, ReasonCodesApiClient>();

        builder.Services.AddTransient<IStockTransactionApiClient, StockTransactionApiClient>();
        builder.Services.AddTransient<IStockAdjustmentApiClient, StockAdjustmentApiClient>();

        builder.Services.AddTransient<IGoodsReceivalManualApiClient, GoodsReceivalManualApiClient>();
        builder.Services.AddTransient<IGoodsReceivalOrderApiClient, GoodsReceivalOrderApiClient>();
        builder.Services.AddTransient<IGoodsReceivalPackageApiClient, GoodsReceivalPackageApiClient>();

        builder.Services.AddTransient<IPurchaseOrderApiClient, PurchaseOrderApiClient>();

        builder.Services.AddTransient<IInternalTransferApiClient, InternalTransferApiClient>();

        builder.Services.AddTransient<IItemListApiClient, ItemListApiClient>();

        builder.Services.AddTransient<IShelfLocationApiClient, ShelfLocationApiClient>();

        builder.Services.AddTransient<IPromotionPriceApiClient, PromotionPriceApiClient>();

        builder.Services.AddTransient<IPrepareShipmentApiClient, PrepareShipmentApiClient>();

        builder.Services.AddTransient<IStorageApiClient, StorageApiClient>();

        builder.Services.AddTransient<ICartApiClient, CartApiClient>();

        // Fully qualified because IAuthenticationService also exists in another imported
        // namespace.
        builder.Services.AddTransient<Services.Authentication.IAuthenticationService, AuthenticationService>();
        builder.Services.AddTransient<IAppStorage, AppStorage>();
        builder.Services.AddTransient<IAuthorizationService, AuthorizationService>();
        builder.Services.AddTransient<IStoreService, StoreService>();
        builder.Services.AddTransient<IConfigurationService, ConfigurationService>();
        builder.Services.AddTransient<ISearchItemService, SearchItemService>();
        // Fully qualified for the same reason: IItemDetailsService is ambiguous across the
        // imported namespaces.
        builder.Services.AddTransient<InStoreApp.Services.ItemDetails.IItemDetailsService, ItemDetailsService>();
        builder.Services.AddTransient<ICountListService, CountListService>();
        builder.Services.AddTransient<IStockInfoService, StockInfoService>();
        builder.Services.AddTransient<IPriceInfoService, PriceInfoService>();
        builder.Services.AddTransient<ICountGroupService, CountGroupService>();
        builder.Services.AddTransient<IStockTransactionService, StockTransactionService>();
        builder.Services.AddTransient<IReasonCodeService, ReasonCodeService>();
        builder.Services.AddTransient<IAdjustStockService, AdjustStockService>();
        builder.Services.AddTransient<IInternalTransferService, InternalTransferService>();
        builder.Services.AddTransient<IUserConfigurationService, UserConfigurationService>();
        builder.Services.AddTransient<IQuickActionsManager, QuickActionsManager>();
        builder.Services.AddTransient<ITransactionButtonsFactory, TransactionButtonFactory>();
        builder.Services.AddTransient<IItemListService, ItemListService>();
        builder.Services.AddTransient<IShelfLocationService, ShelfLocationService>();
        builder.Services.AddTransient<IItemTransactionService, ItemTransactionService>();

        // The resolver is a singleton while most services around it are transient. Any dependency
        // it takes is held for the whole process lifetime.
        builder.Services.AddSingleton<IItemIdentifierResolver, ItemIdentifierResolver>();
        // Resolved as a concrete type. The transaction page models take it as one bundle of shared
        // dependencies, so adding a dependency there is a change in one place.
        builder.Services.AddTransient<TransactionPageDependencies>();

        // Inactivity tracking must be a singleton so that every page reports to and reads from the
        // same state.
        builder.Services.AddSingleton<IInactivityService, InactivityService>();

        // A single MemoryCache shared across the app for its whole lifetime. Built with default
        // options, so no size limit is set, and entries stay until they expire or are removed.
        builder.Services.AddSingleton<IMemoryCache>(_ => new MemoryCache(new MemoryCacheOptions()));

        builder.Services.AddTransient<IGoodsReceivalManualService, GoodsReceivalManualService>();
        builder.Services.AddTransient<IGoodsReceivalOrderService, GoodsReceivalOrderService>();
        builder.Services.AddTransient<IGoodsReceivalPackageService, GoodsReceivalPackageService>();

        builder.Services.AddTransient<IPromotionPriceService, PromotionPriceService>();

        builder.Services.AddTransient<ICartService, CartService>();

        builder.Services.AddTransient<IStorageService, StorageService>();

        builder.Services.AddTransient<IPrepareShipmentService, PrepareShipmentService>();

        builder.Services.AddTransient<IPurchaseOrderService, PurchaseOrderService>();

        // Scrutor's Decorate wraps the registration that already exists for the interface, so
        // these lines must stay after the AddTransient calls for IReasonCodeService and
        // IStockInfoService. Decorate throws if no registration for the interface exists yet.
        builder.Services.Decorate<IReasonCodeService, CachedReasonCodeService>();
        // The decorator keeps the transient lifetime of the service it wraps, so a new decorator
        // is built on every resolution. Cached data therefore has to live somewhere longer-lived
        // than the decorator instance, or it will not outlast its consumer.
        builder.Services.Decorate<IStockInfoService, CachedStockInfoService>();

        // Each page is paired with its model here. A page missing from this list cannot be
        // resolved for navigation.
        builder.Services.RegisterPage<LoginPage, LoginPageModel>();
        builder.Services.RegisterPage<CashierLoginPage, CashierLoginPageModel>();
        builder.Services.RegisterPage<MenuPage, MenuPageModel>();
        builder.Services.RegisterPage<MainPage, MainPageModel>();
        // Home and Create are registered as views, not pages, because they are hosted inside
        // another page rather than navigated to on their own.
        builder.Services.RegisterView<HomePage, HomePageModel>();
        builder.Services.RegisterPage<ScannerPage, ScannerPageModel>();
        builder.Services.RegisterView<CreatePage, CreatePageModel>();
        builder.Services.RegisterPage<ItemDetailsPage, ItemDetailsPageModel>();
        builder.Services.RegisterPage<ItemSearchPage, HomeItemSearchPageModel>();

        // Page and model types sit in different namespaces, so both are fully qualified. The pair
        // must match, or the page is bound to the wrong model.
        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.Stocktaking.StartStocktaking.StartStocktakingPage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.StartStocktaking.StartStocktakingPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageStart.BreakageStartPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageStart.BreakageStartPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintStart.ComplaintStartPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintStart.ComplaintStartPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseStart.InternalUseStartPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseStart.InternalUseStartPageModel
        >();

        builder.Services
            .RegisterPage<
                Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockStart.AdjustStockStartPage,
                Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockStart.AdjustStockStartPageModel
            >();

        builder.Services
            .RegisterPage<Pages.ItemTransaction.Procurement.GoodsReceivalStart.GoodsReceivalStartPage,
                Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalStart.GoodsReceivalStartPageModel>();

        builder.Services.RegisterPage<Pages.ItemTransaction.Shipment.PrepareShipmentStart.PrepareShipmentStartPage,
            Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentStart.PrepareShipmentStartPageModel>();
        
        builder.Services
            .RegisterPage<Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderStart.PurchaseOrderStartPage,
                Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderStart.PurchaseOrderStartPageModel>();

        builder.Services.RegisterPage<PreferencesPage, PreferencesPageModel>();
        builder.Services.RegisterPage<SettingsPage, SettingsPageModel>();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferStart.InternalTransferStartPage,
            Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferStart.InternalTransferStartPageModel
        >();

        builder.Services
            .RegisterPage<Pages.ItemTransaction.Item.ItemList.ItemListStart.ItemListStartPage,
                Pages.Transaction.ItemTransaction.Item.ItemList.ItemListStart.ItemListStartPageModel>();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.CountList.CountList.CountListPage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountList.CountListPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.CountGroup.CountGroup.CountGroupPage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroup.CountGroupPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStock.AdjustStockPage,
            Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStock.AdjustStockPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage.BreakagePage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage.BreakagePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint.ComplaintPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint.ComplaintPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse.InternalUsePage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse.InternalUsePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer.InternalTransferPage,
            Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransfer.InternalTransferPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Item.ItemList.ItemList.ItemListPage,
            Pages.Transaction.ItemTransaction.Item.ItemList.ItemList.ItemListPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManual.GoodsReceivalManualPage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManual.GoodsReceivalManualPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrder.GoodsReceivalOrderPage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrder.GoodsReceivalOrderPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackage.GoodsReceivalPackagePage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackage.GoodsReceivalPackagePageModel
        >();

        builder.Services.RegisterPage<
            Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder.PurchaseOrderPage,
            Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder.PurchaseOrderPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Shipment.PrepareShipment.PrepareShipmentPage,
            Pages.Transaction.StorageTransaction.Shipment.PrepareShipment.PrepareShipmentPageModel
        >();

        // One finish page and its model serve as the shared finish step. Flows that need their own
        // finish step register it separately below.
        builder.Services.RegisterPage<
            Pages.ItemTransaction.FinishTransactionPage,
            Pages.Transaction.Base.BaseFinishTransaction.FinishTransactionPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.CountList.FinishCountList.FinishCountListPage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.FinishCountList.FinishCountListPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.CountGroup.FinishCountGroup.FinishCountGroupPage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.FinishCountGroup.FinishCountGroupPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStockFinish.AdjustStockFinishPage,
            Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockFinish.AdjustStockFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageFinish.BreakageFinishPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageFinish.BreakageFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintFinish.ComplaintFinishPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintFinish.ComplaintFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish.InternalUseFinishPage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish.InternalUseFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish.InternalTransferFinishPage,
            Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish.InternalTransferFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Item.ItemList.ItemListFinish.ItemListFinishPage,
            Pages.Transaction.ItemTransaction.Item.ItemList.ItemListFinish.ItemListFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualFinish.GoodsReceivalManualFinishPage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManualFinish.GoodsReceivalManualFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderFinish.GoodsReceivalOrderFinishPage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrderFinish.GoodsReceivalOrderFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageFinish.GoodsReceivalPackageFinishPage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackageFinish.GoodsReceivalPackageFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderFinish.PurchaseOrderFinishPage,
            Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderFinish.PurchaseOrderFinishPageModel
        >();

        builder.Services.RegisterPage<
            Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentFinish.PrepareShimentFinishPage,
            Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentFinish.PrepareShimentFinishPageModel
        >();

        // The shared done page, used alongside the flow-specific done pages that follow.
        builder.Services.RegisterPage<
            Pages.ItemTransaction.Base.BaseTransactionDone.DoneTransactionPage,
            Pages.Transaction.Base.BaseTransactionDone.DoneTransactionPageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone.CountListDonePage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone.CountListDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone.CountGroupDonePage,
            Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone.CountGroupDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockDone.AdjustStockDonePage,
            Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockDone.AdjustStockDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageDone.BreakageDonePage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageDone.BreakageDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintDone.ComplaintDonePage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintDone.ComplaintDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone.InternalUseDonePage,
            Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone.InternalUseDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone.InternalTransferDonePage,
            Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone.InternalTransferDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Item.ItemList.ItemListDone.ItemListDonePage,
            Pages.Transaction.ItemTransaction.Item.ItemList.ItemListDone.ItemListDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone.GoodsReceivalManualDonePage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManualDone.GoodsReceivalManualDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderDone.GoodsReceivalOrderDonePage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrderDone.GoodsReceivalOrderDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageDone.GoodsReceivalPackageDonePage,
            Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackageDone.GoodsReceivalPackageDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderDone.PurchaseOrderDonePage,
            Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderDone.PurchaseOrderDonePageModel
        >();

        builder.Services.RegisterPage<
            Pages.ItemTransaction.Shipment.PrepareShipmentDone.PrepareShipmentDonePage,
            Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentDone.PrepareShipmentDonePageModel
        >();

        // Bottom sheets are registered as popups with their models and are resolved whenever they
        // are shown.
        builder.Services.RegisterPopup<SelectCountGroupBottomsheet, SelectCountGroupBottomsheetModel>();
        builder.Services.RegisterPopup<ItemSearchBottomsheet, ItemSearchBottomsheetModel>();
        builder.Services.RegisterPopup<AddShelfLocationBottomsheet, AddShelfLocationBottomsheetModel>();
        builder.Services.RegisterPopup<StoreSearchBottomsheet, StoreSearchBottomsheetModel>();
        builder.Services.RegisterPopup<OrderPackageListBottomsheet, OrderPackageListBottomsheetModel>();
        builder.Services.RegisterPopup<ReasonActionCodeBottomsheet, ReasonActionCodeBottomsheetModel>();
        builder.Services.RegisterPopup<UserPreferencesBottomsheet, UserPreferencesBottomsheetModel>();
        builder.Services.RegisterPopup<ItemDetailsBottomSheet, ItemDetailsItemViewModel>();
        builder.Services.RegisterPopup<StorageSearchBottomsheet, StorageSearchBottomsheetModel>();
        builder.Services.RegisterPopup<SubUnitQtyBottomsheet, SubUnitQtyBottomsheetModel>();
        builder.Services.RegisterPopup<OtherStoreStockBottomsheet, OtherStoreStockBottomsheetModel>();
        builder.Services.RegisterPopup<InputBottomSheet, InputBottomSheetViewModel>();
        builder.Services.RegisterPopup<ScanStoreBottomsheet, ScanStoreBottomsheetModel>();
        builder.Services.RegisterPopup<QuantityPerShelfLocationBottomsheet, QuantityPerShelfLocationBottomsheetModel>();
        builder.Services.RegisterPopup<PromotionPricesBottomsheet, PromotionPricesBottomsheetModel>();
        builder.Services.RegisterPopup<PackagingBottomsheet, PackagingBottomsheetModel>();
        builder.Services.RegisterPopup<ShipmentStorageContentBottomsheet, ShipmentStorageContentBottomsheetModel>();
        builder.Services.RegisterPopup<SupplierSearchBottomsheet, SupplierSearchBottomsheetModel>();


        // Configurations
        builder.Services.AddSingleton<ILibConfig, InStoreLibConfig>();

        // The header view model is transient, so every header gets its own instance.
        builder.Services.AddTransient<HomeHeaderViewModel>();

        // Handler mappers are static and global. This mapping applies to every Picker in the app,
        // not just the ones on a single page. The appended key names the customization, and it is
        // added after the default mapping.
#if ANDROID
        PickerHandler.Mapper.AppendToMapping("PickerCustomization", (handler, view) =>
        {
            // Clears the native background so that only the MAUI-side styling shows.
            handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
        });
        // The same global rule applies: this affects every SearchBar in the app.
        SearchBarHandler.Mapper.AppendToMapping("SearchBarCustomization", (handler, view) =>
        {
            handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
        });
#endif

        // The alias is the name that XAML and styles use as FontFamily. Renaming an alias breaks
        // every reference to it, and the file name must match a bundled font asset.
        builder.ConfigureFonts(fonts =>
        {
            fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
            fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            fonts.AddFont("Roboto-Regular.ttf", "Roboto");
            fonts.AddFont("Roboto-Bold.ttf", "RobotoBold");
            fonts.AddFont("Roboto-Medium.ttf", "RobotoMedium");
        });

        // Startup runs after the container is built. The exception handlers are hooked up first,
        // so failures while the first page is resolved or used get logged too.
        builder.OnAppStart(container =>
        {
            // The logger is captured once, and both handlers below keep that instance for the life
            // of the process.
            var logger = container.GetRequiredService<ILogger<MauiApp>>();

            // This sets the default handler for SafeFireAndForget calls that pass no handler of
            // their own. Without it, exceptions from those calls would not be logged here.
            AsyncAwaitBestPractices.SafeFireAndForgetExtensions.SetDefaultExceptionHandling(exception =>
            {
                logger.LogError(exception, "Unhandled exception catch by DefaultExceptionHandling");
            });

            // Logged as Critical because this path handles exceptions that no code caught. A null
            // ExceptionObject or a non-Exception value reaches the logger as a null exception, and
            // the message is still written.
            MauiExceptions.UnhandledException += (_, e) =>
            {
                logger.LogCritical(e.ExceptionObject as Exception,
                    "Unhandled exception catch by MauiExceptions.UnhandledException");
            };

            // The login page is always the first page shown. Any other page is reached only
            // through navigation after this point.
            return container.ResolvePage<LoginPageModel>();
        });

        // Registrations must all be made before Build. Once built, the container is fixed, and
        // changes made later are not seen.
        return builder.Build();
    }
}
