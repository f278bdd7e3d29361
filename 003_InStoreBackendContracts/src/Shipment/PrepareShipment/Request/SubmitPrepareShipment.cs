namespace InStoreBackend.Contracts.Shipment.PrepareShipment.Request;

public record SubmitPrepareShipment
{
    /// <summary>
    /// Packaging counts; both default to zero when not set.
    /// </summary>
    public int NumberOfBlueContainers { get; set; }

    public int NumberOfPallets { get; set; }

    /// <summary>
    /// Optional; null when the shipment is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
