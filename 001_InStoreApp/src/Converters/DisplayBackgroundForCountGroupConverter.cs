/*
 * Multi-binding converter that returns true only when the transaction is a count group and the
 * section is the not processed group.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreApp.Models.Cart.Section;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters;

public class DisplayBackgroundForCountGroupConverter : IMultiValueConverter
{
	public object Convert(object?[]? values, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// Expects the transaction type at index 0 and the section group at index 1. If either has
		// another type, false is returned.
		if (values[1] is LineSectionGroup lineSectionGroup && values[0] is TransactionType transactionType)
		{
			// True only for the not processed group of a count group.
			return transactionType == TransactionType.CountGroup &&
				(lineSectionGroup is LineSectionGroup.NotProcessed);
		}

		return false;
	}

	public object[] ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion is not supported.");
	}
}
