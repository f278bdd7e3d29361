/*
 * Tracks an editable item quantity for one shelf location and keeps a rounded decimal value in
 * step with the text shown in an entry field. Setting ItemQuantity normalizes the number and
 * rewrites the text. Setting NewQuantityString parses and validates the text, then either accepts
 * it or restores the last valid quantity on the main thread. _previousValidQuantity is the shared
 * fallback, and both paths update it when a value is accepted.
 */
using System.Globalization;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Models.Cart.Validator;
using InStoreApp.Models.ShelfLocation;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.ApplicationModel;

namespace InStoreApp.Models.Stocktaking;

public class QuantityPerShelfLocation : ObservableObject
{
    private readonly ItemQuantityValidator _validator;

    private decimal? _itemQuantity;
    private string _newQuantityString;
    private decimal _previousValidQuantity;

    public QuantityPerShelfLocation(ShelfLocationModel shelfLocation)
    {
        ShelfLocation = shelfLocation;
        _validator = new ItemQuantityValidator();
        // Until a quantity is set, a rejected entry falls back to 1.
        _previousValidQuantity = 1m;
    }

    public ShelfLocationModel ShelfLocation { get; set; }

    public bool IsMain { get; set; }

    public decimal? ItemQuantity
    {
        get => _itemQuantity;
        set
        {
            if (value.HasValue)
            {
                // Whole numbers are kept as they are, while fractional values are rounded to two
                // places, so 2.346 becomes 2.35.
                decimal newValue = decimal.Truncate(value.Value);
                if (newValue != value.Value)
                {
                    newValue = Math.Round(value.Value, 2);
                }

                // The text and the notifications change only when the value differs, so setting
                // the same value again raises no events.
                if (_itemQuantity != newValue)
                {
                    _itemQuantity = newValue;
                    _newQuantityString = newValue.ToString(CultureInfo.CurrentCulture);
                    _previousValidQuantity = newValue;

                    OnPropertyChanged(nameof(ItemQuantity));
                    OnPropertyChanged(nameof(NewQuantityString));
                }

                return;
            }

            // Clearing to null also resets the text, and this happens only if a value was present.
            if (_itemQuantity.HasValue)
            {
                _itemQuantity = null;
                _newQuantityString = null;

                OnPropertyChanged(nameof(ItemQuantity));
                OnPropertyChanged(nameof(NewQuantityString));
            }
        }
    }

    public string NewQuantityString
    {
        get => _newQuantityString ?? ItemQuantity?.ToString(CultureInfo.CurrentCulture);
        set
        {
            // Text that fails to parse, such as an empty string, is validated as the current
            // quantity, or as zero when none is set.
            decimal newValue = decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out decimal parsedValue)
                ? parsedValue
                : ItemQuantity.GetValueOrDefault();

            var model = new ItemQuantityModel
            {
                Quantity = newValue,
                UnitOfMeasure = null,
                TransactionType = TransactionType,
            };
            var validationResult = _validator.Validate(model);
            if (!validationResult.IsValid)
            {
                // This runs without being awaited, so the main-thread restore may happen after the
                // setter returns.
                SetPreviousValueWhenInvalid().SafeFireAndForget();
            }
            else
            {
                SetNewValueWhenValid(value);
            }
        }
    }

    public TransactionType TransactionType { get; set; }

    public static QuantityPerShelfLocation FromBackend(QuantityPerShelf shelfLocationQty, TransactionType transactionType)
    {
        return new QuantityPerShelfLocation(ShelfLocationModel.FromBackendShelfLocation(shelfLocationQty.Shelf))
        {
            TransactionType = transactionType,
            ItemQuantity = shelfLocationQty.Quantity,
            IsMain = shelfLocationQty.Shelf.IsMain,
        };
    }

    private Task SetPreviousValueWhenInvalid()
    {
        // NewQuantityString still returns the previously stored text (or the formatted quantity),
        // because the rejected input was never saved. Null or empty text makes the quantity zero.
        _itemQuantity = string.IsNullOrEmpty(NewQuantityString) ? decimal.Zero : _previousValidQuantity;

        return MainThread.InvokeOnMainThreadAsync(() =>
        {
            _newQuantityString = _previousValidQuantity.ToString(CultureInfo.CurrentCulture);
            OnPropertyChanged(nameof(NewQuantityString));
        });
    }

    private void SetNewValueWhenValid(string value)
    {
        // The raw text is parsed again and kept exactly as typed, without reformatting. Only a
        // NewQuantityString change is announced.
        decimal parsedValue = decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out decimal val) ? val : ItemQuantity.GetValueOrDefault();

        _newQuantityString = value;
        _itemQuantity = parsedValue;
        _previousValidQuantity = parsedValue;

        OnPropertyChanged(nameof(NewQuantityString));
    }
}
