/*
 * String checks where null, empty and whitespace-only text all count as missing; IsPresent is
 * simply the negation.
 */
using System.Diagnostics;

namespace InStoreApp.Infrastructure;

public static class StringExtensions
{
    [DebuggerStepThrough]
    public static bool IsMissing(this string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }

    [DebuggerStepThrough]
    public static bool IsPresent(this string value)
    {
        return !IsMissing(value);
    }
}
