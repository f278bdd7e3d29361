/*
 * Turns a transaction type into a boolean for one-way UI bindings, true only for the
 * goods-receival kinds.
 */
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters
{
    public class IsGoodsReceivalTransactionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any value that is not a TransactionType yields false rather than an error.
            if (value is TransactionType transactionType)
            {
                // The three goods-receival kinds return true; every other TransactionType returns
                // false.
                return transactionType is TransactionType.GoodsReceivalManual or TransactionType.GoodsReceivalOrder or TransactionType.GoodsReceivalPackage;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A two-way binding that writes back through this converter throws.
            throw new NotSupportedException("Two-way conversion not supported for IsGoodsReceivalTransactionTypeConverter.");
        }
    }
}
