using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace InStore.Tests.Support;

/// <summary>
/// The start command as a user runs it: the host in its own process, fed line by line; each answer
/// is the screen it prints after the act.
/// </summary>
public sealed class HostProcess : IAsyncDisposable
{
    private readonly Process _process;
    private readonly StringBuilder _all = new();

    private HostProcess(Process process) => _process = process;

    public string Screen { get; private set; } = "";

    public string Transcript => _all.ToString();

    /// <summary>Starts the host with LocalDev's backend address and, when given, the Dev environment's.</summary>
    public static async Task<HostProcess> Start(string? backendUrl, string? devBackendUrl = null)
    {
        var info = new ProcessStartInfo("dotnet", [HostDll()])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        if (backendUrl != null) info.Environment["INSTORE_BACKEND_URL"] = backendUrl;
        if (devBackendUrl != null) info.Environment["INSTORE_BACKEND_URL_DEV"] = devBackendUrl;
        var host = new HostProcess(Process.Start(info)!);
        host._process.ErrorDataReceived += (_, e) => { lock (host._all) host._all.AppendLine("! " + e.Data); };
        host._process.BeginErrorReadLine();
        host.Screen = await host.ReadScreen();
        return host;
    }

    /// <summary>
    /// The host as its own build left it (its output folder beside this project's, same
    /// configuration), so it runs with its own dependencies.
    /// </summary>
    private static string HostDll()
    {
        var testProject = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(testProject.FullName, "InStore.Tests.csproj"))) testProject = testProject.Parent!;
        var output = Path.GetRelativePath(testProject.FullName, AppContext.BaseDirectory);
        return Path.Combine(testProject.FullName, "..", "..", "host", output, "InStore.Host.dll");
    }

    /// <summary>
    /// Starts the host and signs in as the seeded e-mail user, choosing the store: the main page.
    /// </summary>
    public static async Task<HostProcess> SignedIn(Backend backend, string store = "City Centre")
    {
        var host = await Start(backend.Url);
        await host.Do("LogInWithEmail");
        await host.Do($"ItemClick {host.Item(store)}");
        Assert.Contains("== page: MainPage", host.Screen);
        return host;
    }

    /// <summary>Signs in and taps the transaction on the "New transaction" tab.</summary>
    public static async Task<HostProcess> StartTransaction(Backend backend, string transaction)
    {
        var host = await SignedIn(backend);
        await host.Do("ViewAllTransactions");
        await host.Do(host.Item($"Text={transaction} "));
        return host;
    }

    /// <summary>Types one line and returns the screen printed after it.</summary>
    public async Task<string> Do(string line)
    {
        await _process.StandardInput.WriteLineAsync(line);
        await _process.StandardInput.FlushAsync();
        Screen = await ReadScreen();
        Assert.DoesNotContain("(nothing on screen takes that)", Screen);
        return Screen;
    }

    /// <summary>The number under which the screen lists the first item whose line holds the text.</summary>
    public string Item(string text)
    {
        var match = Regex.Match(Screen, $@"#(\d+) [^\n]*{Regex.Escape(text)}");
        Assert.True(match.Success, $"No listed item holds '{text}':\n{Screen}");
        return "#" + match.Groups[1].Value;
    }

    private async Task<string> ReadScreen()
    {
        var screen = new StringBuilder();
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(90));
        while (await _process.StandardOutput.ReadLineAsync(timeout.Token) is { } line)
        {
            lock (_all) _all.AppendLine(line);
            if (line.Length == 0 && screen.Length > 0) break;
            screen.AppendLine(line);
        }
        return screen.ToString();
    }

    /// <summary>Ends the input, as the end of a user's session, and waits for the host to stop.</summary>
    public async Task<int> Close()
    {
        _process.StandardInput.Close();
        var rest = await _process.StandardOutput.ReadToEndAsync();
        lock (_all) _all.Append(rest);
        await _process.WaitForExitAsync();
        return _process.ExitCode;
    }

    public async ValueTask DisposeAsync()
    {
        if (!_process.HasExited) _process.Kill(true);
        await _process.WaitForExitAsync();
        _process.Dispose();
    }
}
