namespace InStoreApp.Services.ItemCode;

/// <summary>
/// Interface for ItemIdentifierResolver service.
/// </summary>
public interface IItemIdentifierResolver
{
    /// <summary>
    /// Resolves the itemId from the scanned data.
    /// </summary>
    /// <param name="scanData">The scanned data.</param>
    /// <returns>The resolved itemId.</returns>
    string ResolveFromScannedData(string scanData);

    /// <summary>
    /// Try-pattern: salesCode must be assigned even when the method returns false, so read it only
    /// after a true result.
    /// </summary>
    bool IsEComUrl(string scanCode, out string salesCode);
}
