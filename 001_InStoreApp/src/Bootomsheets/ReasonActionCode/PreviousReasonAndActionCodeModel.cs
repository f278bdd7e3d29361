/*
 * Holds the previously chosen action code and reason code; either may be null.
 */
using InStoreApp.Models;

namespace InStoreApp.Bootomsheets.ReasonActionCode;

public class PreviousReasonAndActionCodeModel
{
    public ReasonCode? PreviousActionCode { get; set; } = default!;
    public ReasonCode? PreviousReasonCode { get; set; } = default!;
}
