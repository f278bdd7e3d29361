namespace LibMobileMaui.Infrastructure.AppStorage;

/// <summary>
/// Plain key-value storage of the app's preferences.
/// </summary>
public interface IAppStorage
{
    void Set(string key, string value);

    void Set(string key, object value);

    string? Get(string key, string? defaultValue = null);

    T Get<T>(string key, T defaultValue = default!);

    void Remove(string key);

    void Clear();
}
