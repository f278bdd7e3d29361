/*
 * Checks a single quantity model, with one rule on Quantity that looks at the whole model.
 * Negative quantities are rejected except on stock adjustments, and fractional piece quantities
 * are rejected unless configuration allows them. A stock adjustment is also rejected when it would
 * leave stock below zero. The decimal-in-pieces flag is read once, at construction, from app
 * state.
 */
using FluentValidation;
using InStoreApp.Models.Configuration;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Extensions.DependencyInjection;

namespace InStoreApp.Models.Cart.Validator;

public class ItemQuantityValidator : AbstractValidator<ItemQuantityModel>
{
    private readonly bool _allowDecimalInPiece;

    public ItemQuantityValidator()
    {
        // Needs IPlatformApplication.Current set and IAppState registered, or construction throws.
        var serviceProvider = IPlatformApplication.Current!.Services;
        var appState = serviceProvider.GetRequiredService<Infrastructure.State.IAppState>();

        var config = appState.Configuration?.State;
        // With no configuration loaded, the flag stays false and fractional pieces are rejected.
        if (config != null)
        {
            _allowDecimalInPiece = config.AllowDecimalValueInPieces;
        }

        // The quantity argument is ignored; IsQuantityValid reads the whole model.
        RuleFor(x => x.Quantity).Must((model, quantity) => IsQuantityValid(model));
    }

    private bool IsQuantityValid(ItemQuantityModel itemQuantityModel)
    {
        // Negative quantities are allowed only on stock adjustments.
        if (itemQuantityModel.TransactionType is not TransactionType.StockAdjustment && itemQuantityModel.Quantity < 0)
        {
            return false;
        }

        if (!_allowDecimalInPiece)
        {
            if (itemQuantityModel.UnitOfMeasure is UnitOfMeasure.Piece && !decimal.IsInteger(itemQuantityModel.Quantity))
            {
                return false;
            }
        }

        if (itemQuantityModel.StockQuantityValue.HasValue)
        {
            if (itemQuantityModel.TransactionType is TransactionType.StockAdjustment)
            {
                // The sum is taken before ??, and HasValue was checked; e.g. stock 5 with
                // adjustment -7 gives -2, which is invalid.
                decimal stockQuantity = itemQuantityModel.Quantity + itemQuantityModel.StockQuantityValue ?? 0;
                if (stockQuantity < 0)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
