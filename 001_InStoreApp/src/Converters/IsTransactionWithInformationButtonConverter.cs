/*
 * Returns true when the bound transaction type is in
 * TransactionTypeGroups.TransactionWithInformationButton. Null or a value of another kind gives
 * false.
 */
using System.Globalization;
using InStoreApp.Infrastructure.Constants;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsTransactionWithInformationButtonConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		return value is TransactionType currentTransactionType &&
			TransactionTypeGroups.TransactionWithInformationButton.Contains(currentTransactionType);
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsTransactionWithInformationButtonConverter.");
}
