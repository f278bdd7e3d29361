using System.Text.Json;

namespace InStoreBackend.Contracts;

/// <summary>
/// The JSON options both sides of the API use: camel-case names, read case-insensitively.
/// </summary>
public static class JsonConstants
{
    public static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);
}
