namespace InStoreApp.Infrastructure.Popup;

using InStoreBackend.Contracts.Common.Transactions;

/// <summary>
/// Each answer has three states: true, false or null. A caller must treat null separately from
/// false.
/// </summary>
public interface ISamplePopups
{
    /// <summary>
    /// Popup asking user if she or he wants to put the order on hold.
    /// </summary>
    Task<bool?> AskAboutPutOnHold();

    Task<bool?> AskAboutDiscard();

    /// <summary>
    /// withDescription and discard both default to false.
    /// </summary>
    Task<bool?> AskAboutResume(TransactionType transactionType, DateTimeOffset lastmodified, bool withDescription = false, bool discard = false);
}
