/*
 * Multi-binding converter that returns true for every section except the not processed group of a
 * count group. For well-formed input, it is the opposite of the count group background check.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreApp.Models.Cart.Section;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters;

public class DisplayBackgroundForTransactionConverter : IMultiValueConverter
{
	public object Convert(object?[]? values, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// Uses the same layout: transaction type first, section group second. Wrong types give
		// false here, not true.
		if (values[1] is LineSectionGroup lineSectionGroup && values[0] is TransactionType transactionType)
		{
			return !(transactionType == TransactionType.CountGroup && lineSectionGroup == LineSectionGroup.NotProcessed);
		}

		return false;
	}

	public object[] ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion is not supported.");
	}
}
