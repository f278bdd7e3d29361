/*
 * One app runs inside the test process and is shared by every test in the class. The xUnit fixture
 * starts a backend, passes its URL through the INSTORE_BACKEND_URL environment variable, and
 * starts the host with its output discarded. Tests resolve services from the host's container with
 * Get and run UI work inside Host.Ui.Run. The app, its sign-in and the static MopupService stack
 * carry over from test to test, so tests that open popups also check that they close.
 */
using InStore.Host;
using InStore.Tests.Support;
using System.Globalization;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Infrastructure.Authentication;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.SecureStorage;
using InStoreApp.Services.Authentication;
using InStoreBackend.Client.ConfigurationApi;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using InStoreApp.Bottomsheets.SupplierSearch;
using InStoreApp.Pages.Login;
using InStoreApp.Pages.Settings;
using LibMobileMaui.Infrastructure.Extensions;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Mopups.Services;

namespace InStore.Tests;

/// <summary>One app, started in this process by the host's own start, for the tests below.</summary>
public sealed class InProcessApp : IAsyncLifetime
{
    public Backend Backend { get; private set; } = null!;
    public HostApp Host { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        Backend = await Backend.Start();
        // The URL goes through the process environment, so it must be set before HostApp.Start. It
        // stays set for the rest of the test run.
        Environment.SetEnvironmentVariable("INSTORE_BACKEND_URL", Backend.Url);
        Host = await HostApp.Start(TextWriter.Null);
    }

    public async Task DisposeAsync() => await Backend.DisposeAsync();
}

public class InProcessAppTests(InProcessApp app) : IClassFixture<InProcessApp>
{
    /// <summary>
    /// GetRequiredService throws when T is not registered, so a missing service fails the calling
    /// test with that exception instead of giving null.
    /// </summary>
    private T Get<T>() where T : notnull => app.Host.Services.GetRequiredService<T>();

    /// <summary>
    /// Builds every page, view and popup MauiProgram registers, with its model, the way
    /// navigation does, so a missing resource, a XAML error or a missing service fails here.
    /// </summary>
    [Fact]
    public async Task Every_registered_view_builds_with_its_model()
    {
        var failures = new List<string>();
        var count = 0;
        await app.Host.Ui.Run(() =>
        {
            foreach (var registration in app.Host.Services.GetServices<ViewRegistration>())
            {
                count++;
                // Each failure is caught and collected instead of ending the loop, so one run
                // lists every view that does not build.
                try
                {
                    Assert.IsType(registration.View, registration.ViewModel.ResolveView());
                }
                catch (Exception e)
                {
                    failures.Add($"{registration.View.Name}: {e}");
                }
            }
            return Task.CompletedTask;
        });

        // This guards against a pass with nothing tested: if no registrations were found, the loop
        // would add no failures and the next check would succeed.
        Assert.True(count > 50, $"only {count} registrations");
        Assert.True(failures.Count == 0, string.Join("\n\n", failures));
    }

    [Fact]
    public async Task Navigation_sets_the_model_up_before_binding_initializes_it_and_root_calls_leave_one_page()
    {
        await app.Host.Ui.Run(async () =>
        {
            var navigation = Get<INavigationService>();
            var window = Application.Current!.Windows[0];
            Page Top() => ((NavigationPage)window.Page!).CurrentPage;
            object? boundDuringSetup = null;

            // The setup callback records whether the new page is already bound to the model. False
            // is expected below, which shows setup runs before binding.
            await navigation.NavigateTo<SettingsPageModel>(model => boundDuringSetup = Top().BindingContext == model);
            await navigation.NavigateTo<SettingsPageModel>();

            var settings = Assert.IsType<SettingsPageModel>(Top().BindingContext);
            Assert.Equal(false, boundDuringSetup);
            Assert.NotNull(settings.SelectedIdentifier); // set by its Initialize
            // The stack holds the root plus one page for each of the two NavigateTo calls: 1 + 2 =
            // 3.
            Assert.Equal(3, window.Page!.Navigation.NavigationStack.Count);

            await navigation.GoBackToRoot();
            Assert.Single(window.Page!.Navigation.NavigationStack);

            await navigation.NavigateTo<SettingsPageModel>();
            // SetRootPage replaces the whole stack, so the settings page pushed just before is not
            // left under the new root.
            navigation.SetRootPage<LoginPageModel>();
            Assert.Single(window.Page!.Navigation.NavigationStack);
            Assert.IsType<LoginPageModel>(Top().BindingContext);
        });
    }

    [Fact]
    public async Task A_second_bottom_sheet_shows_in_the_open_one_and_going_back_restores_the_first()
    {
        await app.Host.Ui.Run(async () =>
        {
            var popups = Get<IPopupService>();
            _ = popups.PushAsync<StoreSearchBottomsheetModel>();
            _ = popups.PushAsync<SupplierSearchBottomsheetModel>();

            // Two pushes leave a single popup, because the second model is shown in the sheet that
            // is already open instead of in a new popup.
            var sheet = Assert.IsAssignableFrom<LibMobileMaui.Controls.BottomSheet.BottomSheetPopup>(Assert.Single(MopupService.Instance.PopupStack));
            Assert.IsType<SupplierSearchBottomsheetModel>(sheet.BindingContext);

            // Going back swaps the first model back in and clears GoBackCommand, since the sheet
            // has no earlier model left.
            sheet.GoBackCommand!.Execute(null);
            Assert.IsType<StoreSearchBottomsheetModel>(sheet.BindingContext);
            Assert.Null(sheet.GoBackCommand);

            // MopupService.Instance is static, so emptying it here keeps the open sheet from
            // reaching the other tests in this process.
            await popups.PopAllAsync();
            Assert.Empty(MopupService.Instance.PopupStack);
        });
    }

    [Fact]
    public async Task Loading_indicator_returns_the_work_result_and_closes()
    {
        var result = 0;
        await app.Host.Ui.Run(async () =>
        {
            result = await Get<IPopupService>().LoadingIndicator(Task.Delay(400).ContinueWith(_ => 42), delayTime: 50);
        });
        // The stack is read only after WaitIdle, outside Ui.Run, so the check does not depend on
        // when the indicator is removed relative to the result coming back.
        await app.Host.WaitIdle();

        Assert.Equal(42, result);
        Assert.DoesNotContain(MopupService.Instance.PopupStack, p => p is LibMobileMaui.Infrastructure.PopupService.LoadingPopup);

        // Work that fails passes its error on and still closes the indicator.
        await app.Host.Ui.Run(async () =>
        {
            // The continuation throws, so this task faults with TimeoutException after about 400
            // ms. ThrowsAsync expects that exact type, not an AggregateException around it.
            Task failing = Task.Delay(400).ContinueWith(_ => throw new TimeoutException());
            await Assert.ThrowsAsync<TimeoutException>(() => Get<IPopupService>().LoadingIndicator(failing, delayTime: 50));
        });
        await app.Host.WaitIdle(maxSeconds: 5); // well before its 20-second auto-hide
        Assert.DoesNotContain(MopupService.Instance.PopupStack, p => p is LibMobileMaui.Infrastructure.PopupService.LoadingPopup);
    }

    [Fact]
    public async Task Requests_carry_the_access_token_and_one_about_to_expire_is_refreshed_first()
    {
        await app.Host.Ui.Run(async () =>
        {
            Assert.True(await Get<IAuthenticationService>().Login(Get<IAuthenticationOptionsFactory>().Create(AuthenticationMethod.Email)));
            var storage = Get<IAppSecureStorage>();
            var soon = DateTimeOffset.UtcNow.AddMinutes(1);

            // A data route refuses a request without a valid token, so a value back means it carried one.
            // The second refresh needs the sign-in method that the first one kept.
            for (var refresh = 1; refresh <= 2; refresh++)
            {
                // Writing an expiration one minute ahead, in round-trip format, makes the token
                // look about to expire before the next request.
                await storage.Set(AppSecureStorageKeys.AccessTokenExpiration, soon.ToString("O"));
                Assert.NotNull(await Get<IConfigurationApiClient>().GetUserConfiguration());
                var expiration = DateTimeOffset.Parse((await storage.Get(AppSecureStorageKeys.AccessTokenExpiration))!, CultureInfo.InvariantCulture);
                // Worked check: with now at t, soon is t + 1 min, so a pass needs an expiration
                // later than t + 6 min. The value written above can never pass; only a refreshed
                // one can.
                Assert.True(expiration > soon.AddMinutes(5), $"refresh {refresh} not done: {expiration}");
            }
        });
    }
}
