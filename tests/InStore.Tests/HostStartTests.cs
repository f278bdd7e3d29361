/*
 * With a test backend and no input, the host process must show the login page and its two
 * commands, and Close must return 0.
 */
using InStore.Tests.Support;

namespace InStore.Tests;

public class HostStartTests
{
    [Fact]
    public async Task Start_with_no_input_shows_the_login_page_and_its_commands()
    {
        await using var backend = await Backend.Start();
        await using var host = await HostProcess.Start(backend.Url);

        Assert.Contains("== page: LoginPage", host.Screen);
        Assert.Contains("commands: LogInWithCashier LogInWithEmail", host.Screen);
        Assert.Equal(0, await host.Close());
    }
}
