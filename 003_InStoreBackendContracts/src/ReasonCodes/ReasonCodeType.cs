/*
 * Reason-code kinds numbered from 1 and serialized to JSON by name.
 */
using System.Text.Json.Serialization;

namespace InStoreBackend.Contracts.ReasonCodes
{
    [JsonConverter(typeof(JsonStringEnumConverter<ReasonCodeType>))]
    public enum ReasonCodeType
    {
        Reason = 1,
        Action = 2,
    }
}
