/*
 * Property names under which telemetry carries the tenant id and user name.
 */
namespace InStoreApp.Infrastructure.Telemetry;

public static class InStoreTelemetryProperties
{
    public static string TenantId => "TenantId";
    public static string UserName => "UserName";
}
