/*
 * Compares the bound culture with the culture named in the string parameter using only the
 * two-letter ISO language, so en-US matches en-GB. ConvertBack ignores the bound value and returns
 * the culture named by the parameter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsThisCultureConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
        if (value is not CultureInfo currentCulture ||
            parameter is not string cultureToTest)
            return false;

        // GetCultureInfo throws CultureNotFoundException for a name it does not recognise.
        var cultureInfoToTest = CultureInfo.GetCultureInfo(cultureToTest);
        return string.Equals(currentCulture.TwoLetterISOLanguageName, cultureInfoToTest.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase);
    }

    public object? ConvertBack(object? value, Type? targetType, [DisallowNull] object? parameter, [DisallowNull] CultureInfo culture)
    {
        if (parameter is not string cultureToBecome)
            return null;

        return CultureInfo.GetCultureInfo(cultureToBecome);
    }
}
