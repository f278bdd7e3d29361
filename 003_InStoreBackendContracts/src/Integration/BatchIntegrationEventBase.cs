/*
 * Abstract base for batch integration events, requiring a BlobType that JSON serialization skips.
 */
using System.Text.Json.Serialization;

namespace InStoreBackend.Contracts.Integration;

public abstract class BatchIntegrationEventBase
{
    [JsonIgnore]
    internal abstract string BlobType { get; }
}
