using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using System.Globalization;

namespace InStoreApp.Converters;
public class UnitOfMeasureLongNameConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return GetLocalizedUnitOfMeasure(value as UnitOfMeasure?);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for UnitOfMeasureLongNameConverter.");
	}

	/// <summary>
	/// The label is looked up under "UnitOfMeasure_" plus the enum name; a missing unit falls back
	/// to the piece label.
	/// </summary>
	public static string GetLocalizedUnitOfMeasure(UnitOfMeasure? unitOfMeasure)
	{
		return LanguageService.Instance[$"UnitOfMeasure_{unitOfMeasure ?? UnitOfMeasure.Piece}"];
	}
}
