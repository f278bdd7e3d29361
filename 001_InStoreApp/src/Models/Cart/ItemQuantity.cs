/*
 * Keeps an item's edited quantity both as a decimal and as current-culture text for binding, and
 * checks every change against ItemQuantityValidator. Text written to NewQuantityString is parsed
 * and compared with the last accepted value. A new value is checked with the current UnitOfMeasure
 * and TransactionType, then either committed or rolled back on the main thread. NewQuantity rounds
 * its input and then goes through the same text setter, so both entry points share the same
 * checks. The factory fills a view model from a backend quantity.
 */
using System.Globalization;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Models.Cart.Validator;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.ApplicationModel;

namespace InStoreApp.Models.Cart;

public class ItemQuantity : ObservableObject
{
    private readonly ItemQuantityValidator _validator = new();
    /// <summary>
    /// Starts at 1, so a first set to 1 returns early and the text falls back to NewQuantity.
    /// </summary>
    private decimal _previousValidQuantity = 1;
    private decimal _newQuantity;
    private string? _newQuantityString;

    public string NewQuantityString
    {
        get => _newQuantityString ?? NewQuantity.ToString(CultureInfo.CurrentCulture);

        set
        {
            decimal newQty;
            switch (value)
            {
                // Empty text is stored as is and leaves the number and the last valid value
                // untouched, so the field can be cleared while editing.
                case "":
                    _newQuantityString = value;
                    return;
                default:
                    // Only a sign and a decimal point are allowed, so thousands separators fail to
                    // parse; on failure the current NewQuantity is used instead.
                    newQty = decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out var number)
                        ? number
                        : NewQuantity;
                    break;
            }

            // An unchanged value does nothing, and no change notification is raised.
            if (newQty == _previousValidQuantity)
            {
                return;
            }

            var modelValidated = _validator.Validate(new ItemQuantityModel
            {
                Quantity = newQty,
                UnitOfMeasure = UnitOfMeasure,
                TransactionType = TransactionType,
            });

            if (!modelValidated.IsValid)
            {
                // Not awaited, so the setter returns before the rollback runs on the main thread.
                SetPreviousValueWhenInvalid().SafeFireAndForget();
                return;
            }

            SetNewValueWhenValid(newQty);
        }
    }

    private Task SetPreviousValueWhenInvalid()
    {
        // Until the dispatched rollback runs, the number is the last valid one, or 0 if the field
        // text is empty.
        _newQuantity = !string.IsNullOrEmpty(NewQuantityString) ? _previousValidQuantity : 0;
        return MainThread.InvokeOnMainThreadAsync(() =>
        {
            // Text and number both go back to the last valid value, and the notification makes
            // bound controls show it.
            _newQuantityString = _previousValidQuantity.ToString(CultureInfo.CurrentCulture);
            _newQuantity = _previousValidQuantity;
            OnPropertyChanged(nameof(NewQuantityString));
        });
    }

    private void SetNewValueWhenValid(decimal value)
    {
        _newQuantityString = value.ToString(CultureInfo.CurrentCulture);
        _newQuantity = value;
        _previousValidQuantity = value;
        OnPropertyChanged(nameof(NewQuantityString));
    }

    public decimal NewQuantity
    {
        get => _newQuantity;
        set
        {
            // Whole numbers are kept as they are; others are rounded to two places, e.g. 2.345
            // truncates to 2, differs, and rounds to even as 2.34.
            decimal roundedValue = decimal.Truncate(value);
            if (roundedValue != value)
            {
                roundedValue = Math.Round(value, 2);
            }
            _newQuantity = roundedValue;
            // If validation rejects this value, the _newQuantity set above is later replaced by
            // the last valid value.
            NewQuantityString = roundedValue.ToString(CultureInfo.CurrentCulture);
        }
    }
    public decimal Quantity { get; set; }
    public UnitOfMeasure UnitOfMeasure { get; set; }
    public TransactionType? TransactionType { get; set; }

    public static ItemQuantity FromBackendItemQuantity(InStoreBackend.Contracts.Common.ItemQuantity itemQuantity, TransactionType? transactionType)
    {
        return new ItemQuantity
        {
            TransactionType = transactionType,
            Quantity = itemQuantity.Quantity,
            NewQuantity = itemQuantity.Quantity,
            UnitOfMeasure = itemQuantity.UnitOfMeasure,
        };
    }
}
