/*
 * Tests signing in by email or by cashier number, choosing a working store, the transactions a
 * user may start, quick actions, language and identifier preferences, switching environments,
 * logging out and the inactivity timeout. Each test starts its own backend and drives a host
 * through commands. Most tests sign in with `HostProcess.SignedIn`. That helper signs in as the
 * email user, whose configuration the tests then read from `backend.Store`. Cashier sign-in goes
 * through the two local helpers, which scan the store QR code and enter a cashier number and PIN.
 */
using InStore.Tests.Support;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStore.Tests.Jobs;

/// <summary>
/// Signing in and out, the working store, the home page and the user's own settings.
/// </summary>
public class SessionJobsTests
{
    /// <summary>
    /// Identifies the email user: its seeded user is found by `Sub`, and its saved configuration is
    /// keyed by this value.
    /// </summary>
    private const string Maria = "maria.holm@example.com";

    /// <summary>
    /// The scan command carries the store QR payload, a JSON object naming active store 1, City
    /// Centre. The cashier sign-in uses it to pick the store.
    /// </summary>
    private const string StoreQrCode =
        """scan {"TenantId":"3f6c2a9e-1b4d-4e8f-9a07-5c2d8e1f4b60","StoreInfo":{"Id":101,"StoreNo":1,"Name":"City Centre","IsActive":true}}""";

    /// <summary>
    /// Starts a new host on this backend and signs a cashier in on it.
    /// </summary>
    private static async Task<HostProcess> CashierSignIn(Backend backend, string cashier, string pin) =>
        await CashierLogIn(await HostProcess.Start(backend.Url), cashier, pin);

    /// <summary>
    /// Runs the cashier sign-in steps in the order the pages expect: cashier login, store QR scan,
    /// number, PIN, then log in. It returns the host it was given, so a host that has been logged
    /// out can sign in again.
    /// </summary>
    private static async Task<HostProcess> CashierLogIn(HostProcess host, string cashier, string pin)
    {
        await host.Do("LogInWithCashier");
        await host.Do(StoreQrCode);
        await host.Do($"CashierNumber={cashier}");
        await host.Do($"Pin={pin}");
        await host.Do("LogIn");
        return host;
    }

    [Fact]
    public async Task Email_login_offers_the_users_stores()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.Start(backend.Url);

        await host.Do("LogInWithEmail");

        Assert.Contains("== popup: StoreSearchBottomsheet", host.Screen);
        // Every seeded store must be offered in the store search sheet.
        foreach (var store in backend.Store.Data.Stores) Assert.Contains($"Name={store.Name}", host.Screen);
    }

    [Fact]
    public async Task Cashier_login_with_the_store_qr_code_opens_the_main_page_in_that_store()
    {
        await using var backend = await Backend.Start();
        // Cashier 1001 with PIN 1234 signs in successfully, and the main page shows the store
        // named in the QR code.
        await using var host = await CashierSignIn(backend, "1001", "1234");

        Assert.Contains("== page: MainPage", host.Screen);
        Assert.Contains("StoreName=City Centre", host.Screen);
    }

    [Fact]
    public async Task Cashier_login_with_a_wrong_pin_stays_on_the_cashier_page()
    {
        await using var backend = await Backend.Start();
        // The PIN 9999 does not match cashier 1001.
        await using var host = await CashierSignIn(backend, "1001", "9999");

        // The sign-in page's error ends the hidden web view; no second attempt is made.
        Assert.Contains("== page: CashierLoginPage", host.Screen);
        Assert.DoesNotContain("== popup:", host.Screen);
    }

    [Fact]
    public async Task Choosing_a_store_makes_it_the_working_store()
    {
        await using var backend = await Backend.Start();
        // Naming a store makes `SignedIn` choose it, so the main page shows Harbour Mall instead
        // of City Centre.
        await using var host = await HostProcess.SignedIn(backend, "Harbour Mall");

        Assert.Contains("StoreName=Harbour Mall", host.Screen);
    }

    [Fact]
    public async Task All_transactions_lists_the_permitted_ones_and_a_button_opens_its_start_page()
    {
        await using var backend = await Backend.Start();
        // The seeded permissions are edited before the host signs in. The email user loses
        // Complaint and every goods receival permission. Cashier 1002 loses the item list and the
        // manual and package receival permissions, which leaves receival by order.
        var maria = backend.Store.Data.Users.Single(u => u.Sub == Maria).Permissions;
        maria.RemoveAll(p => p is "InStore_TransactionType_Complaint" || p.StartsWith("InStore_TransactionType_GoodsReceival"));
        var jonas = backend.Store.Data.Users.Single(u => u.CashierNumber == "1002").Permissions;
        jonas.RemoveAll(p => p is "InStore_TransactionType_ItemList" or "InStore_TransactionType_GoodsReceivalManual" or "InStore_TransactionType_GoodsReceivalPackage");
        await using var host = await HostProcess.SignedIn(backend);

        await host.Do("ViewAllTransactions");
        // The all-transactions page is up, showing only the buttons that the edited permissions
        // allow.
        Assert.Contains("[CreatePageModel]", host.Screen);
        Assert.DoesNotContain("Text=Complaint", host.Screen);
        Assert.Contains("Text=Item list", host.Screen);
        Assert.DoesNotContain("Text=Goods receipt", host.Screen);

        await host.Do(host.Item("Text=Breakage"));
        Assert.Contains("== page: BreakageStartPage", host.Screen);

        // Goods receipt by order alone gives the goods receipt button, and no item list.
        await using var cashier = await CashierSignIn(backend, "1002", "5678");
        await cashier.Do("ViewAllTransactions");
        Assert.Contains("Text=Goods receipt", cashier.Screen);
        Assert.DoesNotContain("Text=Item list", cashier.Screen);
    }

    [Fact]
    public async Task A_transaction_is_added_to_the_quick_actions_from_its_settings()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);

        await host.Do("ViewAllTransactions");
        await host.Do(host.Item("Text=Stocktaking"));
        await host.Do("GoToCountItems");
        await host.Do("Settings");
        // Adding the transaction to quick actions saves Stocktaking in the user's configuration on
        // the backend. The same menu entry then offers removal instead.
        await host.Do(host.Item("Text=Add to quick actions"));

        Assert.Contains(TransactionGroup.Stocktaking, backend.Store.UserConfigurations[Maria].QuickActions);
        Assert.Contains("Text=Remove from quick actions", host.Screen);
        // Leaving the transaction needs the confirm, and the HomePageModel item opens the home
        // tab. The pattern requires Stocktaking to appear after the TransactionButtonGroup marker
        // with no other `[` marker between them, so it must be inside that group.
        await host.Do("Back");
        await host.Do("AcceptButton");
        await host.Do(host.Item("ViewModelType=HomePageModel"));
        Assert.Matches(@"\[TransactionButtonGroup\][^\[]*Text=Stocktaking", host.Screen);
    }

    [Fact]
    public async Task Choosing_a_language_in_the_preferences_shows_the_app_in_it_and_saves_it()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);

        await host.Do("UserInfo");
        await host.Do("Preferences");
        // Choosing Norwegian marks the option labelled Norsk as chosen and saves the nb-NO culture
        // in the user's configuration on the backend.
        await host.Do("check Norwegian");

        Assert.Contains("(x) Norsk", host.Screen);
        Assert.Equal("nb-NO", backend.Store.UserConfigurations[Maria].Language);
    }

    [Fact]
    public async Task The_chosen_main_identifier_is_kept()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);

        // SKU is chosen, the sheet and page are left, and the settings are opened again, so the
        // check shows the choice outlives the page.
        await host.Do("Settings");
        await host.Do("SetMainIdentifier");
        await host.Do(host.Item("SKU"));
        await host.Do("Close");
        await host.Do("GoBack");
        await host.Do("Settings");

        Assert.Contains("SelectedIdentifier=SKU", host.Screen);
    }

    [Fact]
    public async Task Switching_to_another_environment_logs_out_and_the_next_login_reaches_its_backend()
    {
        await using var backend = await Backend.Start();
        await using var dev = await Backend.Start();
        // Only the second backend gives cashier 1001 an Item list quick action, under the
        // `cashier-1001` key. Seeing that button after the switch shows which backend answered.
        dev.Store.UserConfigurations["cashier-1001"].QuickActions = [TransactionGroup.ItemList];
        // The host is given both backend URLs and starts in the LocalDev environment.
        await using var host = await CashierLogIn(await HostProcess.Start(backend.Url, dev.Url), "1001", "1234");
        Assert.Contains("CurrentEnvironment=LocalDev", host.Screen);

        await host.Do("Settings");
        // Selecting the Dev environment logs the user out to the login page.
        await host.Do($"SelectedEnvironmentItem={host.Item("Name = Dev,")}");
        Assert.Contains("== page: LoginPage", host.Screen);

        // Signing in again on the same host reaches the Dev backend, which is why its Item list
        // quick action shows.
        await CashierLogIn(host, "1001", "1234");
        Assert.Contains("CurrentEnvironment=Dev", host.Screen);
        Assert.Contains("Text=Item list", host.Screen);
    }

    [Fact]
    public async Task Logging_out_returns_to_the_login_page()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.SignedIn(backend);

        await host.Do("UserInfo");
        // Logging out needs a confirm and leaves no popup open.
        await host.Do("Logout");
        await host.Do("AcceptButton");

        Assert.Contains("== page: LoginPage", host.Screen);
        Assert.DoesNotContain("== popup:", host.Screen);

        // The ended session's home page takes no tab switch, nor with it the scanner.
        await host.Do("LogInWithEmail");
        // A new email session is taken to the main tab, and a shoe scan there must open item
        // details without any popup.
        await host.Do($"ItemClick {host.Item("City Centre")}");
        await host.Do("ViewAllTransactions");
        await host.Do(host.Item("Text=Main "));
        await host.Do("scan 7070000001017");
        Assert.Contains("== page: ItemDetailsPage", host.Screen);
        Assert.DoesNotContain("== popup:", host.Screen);

        await host.Do("BackButton");
        await host.Do("UserInfo");
        await host.Do("Logout");
        await host.Do("AcceptButton");
        // A second logout, followed by a cashier login, must also reach the cashier page with no
        // popup.
        await host.Do("LogInWithCashier");
        await host.Do(StoreQrCode);
        Assert.Contains("== page: CashierLoginPage", host.Screen);
        Assert.DoesNotContain("== popup:", host.Screen);
    }

    [Fact]
    public async Task Inactivity_past_the_stores_timeout_returns_to_the_login_page()
    {
        await using var backend = await Backend.Start();
        // The store's inactivity timeout is set to one minute before sign-in.
        backend.Store.Data.Options.Single(o => o.Key == "InactivityTimeoutMinutes").Value = "1";
        await using var host = await HostProcess.SignedIn(backend);

        // 75 seconds is the one-minute timeout plus a 15-second margin.
        await Task.Delay(TimeSpan.FromSeconds(75));
        // Only the login page takes this, so the act shows where the app stands.
        await host.Do("LogInWithEmail");

        Assert.Contains("== page: LoginPage", host.Screen);
    }
}
