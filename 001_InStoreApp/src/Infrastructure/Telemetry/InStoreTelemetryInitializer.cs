/*
 * Stamps each Application Insights telemetry item that supports properties with the tenant id and
 * user name of the user held in app state at the moment the item is initialized.
 */
using InStoreApp.Infrastructure.State;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace InStoreApp.Infrastructure.Telemetry;

public class InStoreTelemetryInitializer : ITelemetryInitializer
{
    private readonly IAppState _appState;

    public InStoreTelemetryInitializer(IAppState appState)
    {
        _appState = appState;
    }

    public void Initialize(ITelemetry telemetry)
    {
        // Telemetry without a property bag passes through untouched.
        if(telemetry is not ISupportProperties properties) return;

        AddPropertyIfNotExists(properties, InStoreTelemetryProperties.TenantId, _appState.User.State?.TenantId);
        AddPropertyIfNotExists(properties, InStoreTelemetryProperties.UserName, _appState.User.State?.UserName);
    }

    private static void AddPropertyIfNotExists(ISupportProperties telemetry, string name, string? value)
    {
        // TryAdd keeps any value already set on the item, and null or empty values, as when no
        // user is in state, are skipped.
        if (!string.IsNullOrEmpty(value))
            telemetry.Properties.TryAdd(name, value);
    }
}
