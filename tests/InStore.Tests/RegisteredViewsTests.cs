using InStore.Host;
using InStore.Tests.Support;
using LibMobileMaui.Infrastructure.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace InStore.Tests;

public class RegisteredViewsTests
{
    /// <summary>
    /// Builds every page, view and popup MauiProgram registers, with its model, the way
    /// navigation does, so a missing resource, a XAML error or a missing service fails here.
    /// </summary>
    [Fact]
    public async Task Every_registered_view_builds_with_its_model()
    {
        await using var backend = await Backend.Start();
        Environment.SetEnvironmentVariable("INSTORE_BACKEND_URL", backend.Url);
        var host = await HostApp.Start(TextWriter.Null);
        var failures = new List<string>();
        var count = 0;

        await host.Ui.Run(() =>
        {
            foreach (var registration in host.Services.GetServices<ViewRegistration>())
            {
                count++;
                try
                {
                    var view = registration.ViewModel.ResolveView();
                    Assert.IsType(registration.View, view);
                }
                catch (Exception e)
                {
                    failures.Add($"{registration.View.Name}: {e}");
                }
            }
            return Task.CompletedTask;
        });

        Assert.True(count > 50, $"only {count} registrations");
        Assert.True(failures.Count == 0, string.Join("\n\n", failures));
    }
}
