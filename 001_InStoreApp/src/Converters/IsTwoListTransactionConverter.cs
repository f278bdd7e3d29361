using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters;

public class IsTwoListTransactionConverter : IValueConverter
{
	/// <summary>
	/// A count group is the only type with two lists; it is absent from the one-list set.
	/// </summary>
	public List<TransactionType> TwoListTransactionType { get; } = [
		TransactionType.CountGroup,
	];
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is not TransactionType currentTransactionType)
			return false;

		return TwoListTransactionType.Contains(currentTransactionType);
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsTwoListTransactionConverter.");
}
