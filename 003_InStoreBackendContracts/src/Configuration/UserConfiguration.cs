/*
 * Holds a user's settings: a list of quick-action transaction groups and a language string.
 */
using System.Collections.Generic;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.Configuration;

public record UserConfiguration
{
    public List<TransactionGroup> QuickActions { get; set; }

    public string Language { get; set; }

    public UserConfiguration()
    {
        // Starts the list empty rather than null, so callers can add to it right away.
        QuickActions = new List<TransactionGroup>();
    }
}
