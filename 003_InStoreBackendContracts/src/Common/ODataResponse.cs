/*
 * Envelope for OData collection results; Value is null until set.
 */
using System.Collections.Generic;

namespace InStoreBackend.Contracts.Common
{
    public class ODataResponse<T>
    {
        public IEnumerable<T> Value { get; set; } = default!;
    }
}
