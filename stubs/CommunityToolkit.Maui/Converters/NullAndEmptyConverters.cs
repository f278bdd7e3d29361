// Stand-in for the CommunityToolkit.Maui package (not served here): only the members this project calls.
using System.Collections;
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

/// <summary>True when the value is null.</summary>
public class IsNullConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is null;
}

/// <summary>True when the value is not null.</summary>
public class IsNotNullConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is not null;
}

/// <summary>True when the value is a null or empty string (any other value counts as null).</summary>
public class IsStringNullOrEmptyConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        string.IsNullOrEmpty(value as string);
}

/// <summary>True when the value is a string with at least one character.</summary>
public class IsStringNotNullOrEmptyConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        !string.IsNullOrEmpty(value as string);
}

/// <summary>True when the value is null or a sequence with no items.</summary>
public class IsListNullOrEmptyConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        !ListConverter.HasItems(value);
}

/// <summary>True when the value is a sequence with at least one item.</summary>
public class IsListNotNullOrEmptyConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        ListConverter.HasItems(value);
}

internal static class ListConverter
{
    public static bool HasItems(object? value) => value switch
    {
        null => false,
        ICollection collection => collection.Count > 0,
        IEnumerable enumerable => enumerable.GetEnumerator().MoveNext(),
        _ => throw new ArgumentException($"Expected a sequence, got {value.GetType().FullName}.", nameof(value))
    };
}

/// <summary>Turns true into false and back; a value that is not a bool counts as false.</summary>
public class InvertedBoolConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is not true;

    public override object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is not true;
}
