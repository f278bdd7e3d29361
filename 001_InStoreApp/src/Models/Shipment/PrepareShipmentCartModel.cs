/*
 * Turns a backend prepare-shipment cart into the app's storage-based cart model. FromBackendCart
 * converts each backend line with FromBackendCartLine and passes them to the constructor, which
 * stores them as a read-only list. It then copies the cart's header fields from the backend cart.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Shipment.Storages;
using InStoreBackend.Contracts.Shipment.PrepareShipment;

namespace InStoreApp.Models.Shipment;

public class PrepareShipmentCartLineModel : StorageCartLineModel
{
    public static PrepareShipmentCartLineModel FromBackendCartLine(PrepareShipmentCartLine cartLine)
    {
        return new PrepareShipmentCartLineModel()
        {
            Id = cartLine.Id,
            StorageId = cartLine.Storage.Identifier,
            Storage = StorageModel.FromStorage(cartLine.Storage)
        };
    }
}

public class PrepareShipmentCartModel : StorageCartModel
{
    private readonly IReadOnlyList<PrepareShipmentCartLineModel> _lines;

    public PrepareShipmentCartModel(IEnumerable<PrepareShipmentCartLineModel> lines)
    {
        // Copying into a new list runs the lazy Select from FromBackendCart exactly once, so later
        // changes to the source sequence do not change Lines.
        var listedPrepareShipmentCartLineModel = new List<PrepareShipmentCartLineModel>();
        listedPrepareShipmentCartLineModel.AddRange(lines);
        _lines = listedPrepareShipmentCartLineModel.AsReadOnly();
    }

    public override IReadOnlyList<PrepareShipmentCartLineModel> Lines => _lines;

    public static PrepareShipmentCartModel FromBackendCart(PrepareShipmentCart prepareShipmentCart)
    {
        return new PrepareShipmentCartModel(prepareShipmentCart.Lines.Select(PrepareShipmentCartLineModel.FromBackendCartLine))
        {
            Id = prepareShipmentCart.Id,
            TransactionType = prepareShipmentCart.TransactionType,
            Status = prepareShipmentCart.Status,
            CreatedDate = prepareShipmentCart.CreatedDate,
            CreatedBy = prepareShipmentCart.Owner
        };
    }
}
