/*
 * Request setting both codes of a stock transaction; the action code uses the same ReasonCode type
 * as the reason code.
 */
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Contracts.StockTransaction;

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
