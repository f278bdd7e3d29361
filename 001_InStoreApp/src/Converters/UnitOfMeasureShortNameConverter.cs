/*
 * Turns a UnitOfMeasure value into a localized unit label looked up through LanguageService.
 * Anything that is not a UnitOfMeasure, and any unit not listed, falls back to the short piece
 * label.
 */
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using System.Globalization;

namespace InStoreApp.Converters;
public class UnitOfMeasureShortNameConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Values that are not units are caught here before ConvertTypeName is called.
		// ConvertTypeName checks the type again, so it can also be called directly with any
		// object.
		return value switch
		{
			not UnitOfMeasure => LanguageService.Instance["UnitOfMeasure_PieceShort"],
			_ => ConvertTypeName(value),
		};
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for UnitOfMeasureShortNameConverter.");
	}

	public static string ConvertTypeName(object type)
	{
		if (type is UnitOfMeasure unitType)
		{
			// Each listed unit reads its own resource key; Kilogram reads
			// UnitOfMeasure_KilogramShort, while Piece reads UnitOfMeasure_Piece rather than the
			// short key.
			return unitType switch
			{
				UnitOfMeasure.Piece => LanguageService.Instance["UnitOfMeasure_Piece"],
				UnitOfMeasure.Gram => LanguageService.Instance["UnitOfMeasure_GramShort"],
				UnitOfMeasure.Kilogram => LanguageService.Instance["UnitOfMeasure_KilogramShort"],
				UnitOfMeasure.Hour => LanguageService.Instance["UnitOfMeasure_HourShort"],
				UnitOfMeasure.Meter => LanguageService.Instance["UnitOfMeasure_MeterShort"],
				UnitOfMeasure.Liter => LanguageService.Instance["UnitOfMeasure_LiterShort"],
				UnitOfMeasure.Meter2 => LanguageService.Instance["UnitOfMeasure_Meter2Short"],
				_ => LanguageService.Instance["UnitOfMeasure_PieceShort"]
			};
		}
		else
		{
			return LanguageService.Instance["UnitOfMeasure_PieceShort"];
		}
	}
}
