/*
 * Holds a reason code and an action code, both of the same ReasonCode type, which the constructor
 * sets together.
 */
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Contracts.StockTransaction.Requests;

public class SetReasonCodeRequest
{
    public SetReasonCodeRequest(ReasonCode reasonCode, ReasonCode actionCode)
    {
        ReasonCode = reasonCode;
        ActionCode = actionCode;
    }

    public ReasonCode ReasonCode { get; set; }
    public ReasonCode ActionCode { get; set; }
}
