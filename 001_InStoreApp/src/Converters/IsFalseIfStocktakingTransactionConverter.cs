/*
 * A MAUI binding converter that yields false for a TransactionType in the stocktaking group and
 * true for any other type.
 */
using InStoreApp.Infrastructure.Constatns;
using InStoreBackend.Contracts.Common;
using System.Globalization;

namespace InStoreApp.Converters
{
    public class IsFalseIfStocktakingTransactionConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo? culture)
        {
            if (value is TransactionType transactionType)
            {
                return !TransactionTypeGroups.StocktakingTransactions.Contains(transactionType);
            }
            // Null and values that are not a TransactionType also give true.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo? culture)
        {
            // Only one-way bindings work, since ConvertBack always throws.
            throw new NotSupportedException("Two-way conversion not supported for IsFalseIfStocktakingTransactionConverter.");
        }
    }
}
