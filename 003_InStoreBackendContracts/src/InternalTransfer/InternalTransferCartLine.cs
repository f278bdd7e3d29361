using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Contracts.InternalTransfer;

public class InternalTransferCartLine : ItemCartLine
{
    /// <summary>
    /// Null when the line was added without a reason code.
    /// </summary>
    public ReasonCode? ReasonCode { get; set; }
}
