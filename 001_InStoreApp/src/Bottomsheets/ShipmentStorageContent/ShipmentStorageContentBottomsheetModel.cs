using InStoreApp.Models.Shipment.Storages;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Bottomsheets.ShipmentStorageContent;

/// <summary>
/// Read-only sheet with a storage unit's category, dates and the items stored in it; the opener
/// sets the title and the details.
/// </summary>
public class ShipmentStorageContentBottomsheetModel : BottomSheetPopupViewModel
{
    private StorageDetailsModel? _storageDetails;

    public ShipmentStorageContentBottomsheetModel(IPopupService popupService, ILibConfig libConfig)
        : base(popupService, libConfig)
    {
    }

    public StorageDetailsModel? StorageDetails
    {
        get => _storageDetails;
        set => SetProperty(ref _storageDetails, value);
    }
}
