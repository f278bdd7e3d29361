/*
 * Holds cart header data and converts it to a backend CartHeader; subclasses narrow Lines to a
 * typed, read-only list of their own line kind.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Models.Cart;

public class CartModel : ObservableObject
{
    public Guid Id { get; set; }
    
    public Guid? LastUpdatedLineId { get; set; }

    public TransactionType TransactionType { get; set; }

    public CartStatus Status { get; set; }
    
    public DateTime CreatedDate { get; set; }
    
    public string CreatedBy { get; set; }
    
    public string Comment { get; set; }

    /// <summary>
    /// Copies only Id and TransactionType, so status, dates, author and comment are not carried
    /// into the header.
    /// </summary>
    public static CartHeader ToCartHeader(CartModel cartModel)
    {
        return new CartHeader
        {
            Id = cartModel.Id,
            TransactionType = cartModel.TransactionType
        };
    }
    
    /// <summary>
    /// Defaults to an empty array, so readers of a base CartModel get no lines rather than null.
    /// </summary>
    public virtual IReadOnlyList<CartLineModel> Lines { get; } = Array.Empty<CartLineModel>();
}
