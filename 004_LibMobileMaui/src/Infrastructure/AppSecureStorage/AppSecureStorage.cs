namespace LibMobileMaui.Infrastructure.AppSecureStorage;

/// <summary>
/// Keeps the values in the platform's secure storage.
/// </summary>
public class AppSecureStorage : IAppSecureStorage
{
    public Task<string?> Get(string key) => SecureStorage.Default.GetAsync(key);

    public Task Set(string key, string value) => SecureStorage.Default.SetAsync(key, value);

    /// <summary>
    /// False when there was no value under the key.
    /// </summary>
    public bool Remove(string key) => SecureStorage.Default.Remove(key);

    public void Clear() => SecureStorage.Default.RemoveAll();
}
