// Stands in for what Android and MAUI's platform layer do to start the app: the main thread, the
// platform services, IPlatformApplication.Current, then the app's own MauiProgram, App and window.
using System.Diagnostics;
using InStoreApp;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Services.Inactivity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;

namespace InStore.Host;

public sealed class HostApp : IPlatformApplication, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object?>>
{
    private int _requestsInFlight;
    private long _lastRequestEnd;

    private HostApp(UiThread ui) => Ui = ui;

    public UiThread Ui { get; }
    public IServiceProvider Services { get; private set; } = null!;
    public IApplication Application { get; private set; } = null!;
    public Screen Screen { get; private set; } = null!;

    /// <summary>Starts the app up to its first page, as the phone would.</summary>
    public static async Task<HostApp> Start(TextWriter output)
    {
        // Telemetry is a service that is not had here: its channel gets a loopback endpoint
        // where nothing listens, unless the environment names one.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("APPLICATIONINSIGHTS_CONNECTION_STRING")))
            Environment.SetEnvironmentVariable("APPLICATIONINSIGHTS_CONNECTION_STRING",
                "InstrumentationKey=00000000-0000-0000-0000-000000000000;IngestionEndpoint=http://localhost:9/");
        var host = new HostApp(new UiThread());
        DiagnosticListener.AllListeners.Subscribe(host);
        DispatcherProvider.SetCurrent(host.Ui);
        Essentials.Install(host.Ui);
        await host.Ui.Run(() =>
        {
            var mauiApp = MauiProgram.CreateMauiApp();
            host.Services = mauiApp.Services;
            IPlatformApplication.Current = host;
            host.Application = mauiApp.Services.GetRequiredService<IApplication>();
            var context = new MauiContext(mauiApp.Services);
            // Web views get the host's browser engine when their page comes up.
            mauiApp.Services.GetRequiredService<IMauiHandlersFactory>().GetCollection().AddHandler<WebView, HostWebViewHandler>();
            ((Application)host.Application).PageAppearing += (_, page) => HostWebViewHandler.Attach(page, context);
            var window = host.Application.CreateWindow(new ActivationState(context));
            ((IWindow)window).Created();
            ((IWindow)window).Activated();
            host.Screen = new Screen((Application)host.Application, output);
            return Task.CompletedTask;
        });
        await host.WaitIdle();
        return host;
    }

    /// <summary>
    /// Waits until the UI thread has been idle a while, no request is out or has just ended (its
    /// answer may not have reached the UI thread yet) and no loading indicator is up (work off the
    /// UI thread, e.g. a sign-in's token checks, shows one).
    /// </summary>
    public async Task WaitIdle(int maxSeconds = 30)
    {
        var until = DateTime.UtcNow.AddSeconds(maxSeconds);
        while (DateTime.UtcNow < until && !(Volatile.Read(ref _requestsInFlight) == 0
                                             && Environment.TickCount64 - Interlocked.Read(ref _lastRequestEnd) >= 400
                                             && Ui.IsQuiet(TimeSpan.FromMilliseconds(400)) && !await IsLoading()))
            await Task.Delay(50);
    }

    // Looked at on the UI thread, without counting as UI work.
    private Task<bool> IsLoading()
    {
        var loading = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        Ui.Post(() => loading.SetResult(Screen.Popups.Any(p => p.GetType().Name == "LoadingPopup")), isWork: false);
        return loading.Task;
    }

    /// <summary>One user's act, then the screen as it stands after it.</summary>
    public async Task Do(string line, TextWriter output)
    {
        output.WriteLine($"> {line}");
        var taken = false;
        await Ui.Run(() =>
        {
            // Each act is a user's interaction, as the phone's activity reports it to the app.
            Services.GetService<IInactivityService>()?.OnActivity();
            taken = Screen.Act(line, code => DeviceScanner.Current.Read(code));
            return Task.CompletedTask;
        });
        if (!taken) output.WriteLine("(nothing on screen takes that)");
        await WaitIdle();
        await Ui.Run(() =>
        {
            Screen.Print();
            return Task.CompletedTask;
        });
    }

    public static async Task Run(TextReader input, TextWriter output)
    {
        var host = await Start(output);
        await host.Ui.Run(() =>
        {
            host.Screen.Print();
            return Task.CompletedTask;
        });
        while (await input.ReadLineAsync() is { } line)
        {
            if (!string.IsNullOrWhiteSpace(line)) await host.Do(line, output);
        }
    }

    // Requests out on the network count as the app being busy.
    void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
    }

    void IObserver<KeyValuePair<string, object?>>.OnNext(KeyValuePair<string, object?> value)
    {
        if (value.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref _requestsInFlight);
        else if (value.Key.EndsWith("HttpRequestOut.Stop"))
        {
            Interlocked.Exchange(ref _lastRequestEnd, Environment.TickCount64);
            Interlocked.Decrement(ref _requestsInFlight);
        }
    }

    void IObserver<DiagnosticListener>.OnCompleted() { }
    void IObserver<DiagnosticListener>.OnError(Exception error) { }
    void IObserver<KeyValuePair<string, object?>>.OnCompleted() { }
    void IObserver<KeyValuePair<string, object?>>.OnError(Exception error) { }
}
