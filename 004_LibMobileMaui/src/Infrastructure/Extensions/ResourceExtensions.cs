/*
 * Reads a Color resource by key, giving black when the key is missing or not a Color.
 */
namespace LibMobileMaui.Infrastructure.Extensions;

public static class ResourceExtensions
{
    public static Color GetColor(this ResourceDictionary dict, string key) =>
        dict.TryGetValue(key, out var colorResource)
            ? colorResource as Color ?? Colors.Black
            : Colors.Black;
}
