namespace InStoreBackend.Contracts.ReasonCodes;

/// <summary>
/// A reason or action code of a transaction type; ReasonCodeType tells which of the two it is.
/// </summary>
public class ReasonCode
{
    public int Code { get; set; }
    public string? Name { get; set; }
    public ReasonCodeType ReasonCodeType { get; set; }
}
