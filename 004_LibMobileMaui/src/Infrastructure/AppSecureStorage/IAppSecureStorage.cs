namespace LibMobileMaui.Infrastructure.AppSecureStorage;

/// <summary>
/// Key-value storage for secrets such as tokens.
/// </summary>
public interface IAppSecureStorage
{
    Task<string?> Get(string key);

    Task Set(string key, string value);

    bool Remove(string key);

    void Clear();
}
