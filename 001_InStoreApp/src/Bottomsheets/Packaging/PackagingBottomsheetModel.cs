#nullable disable
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace InStoreApp.Bottomsheets.Packaging;

/// <summary>
/// Model backing the packaging bottom sheet, used to record pallet and blue container
/// counts.
/// </summary>
public class PackagingBottomsheetModel : BottomSheetPopupViewModel, IAwaitablePopup
{
    private readonly IPopupService _popupService;

    private int _pallets;
    private int _blueContainers;

    /// <summary>
    /// Initializes a new instance of the <see cref="PackagingBottomsheetModel"/> class.
    /// </summary>
    /// <param name="popupService">The popup service used to close the sheet.</param>
    /// <param name="libConfig">The library configuration.</param>
    public PackagingBottomsheetModel(IPopupService popupService, ILibConfig libConfig) : base(popupService, libConfig)
    {
        _popupService = popupService;
    }

    /// <summary>
    /// Gets or sets the number of pallets.
    /// </summary>
    public int Pallets
    {
        get => _pallets;
        // SetProperty raises the change notification only when the value differs, which keeps the
        // bound label in step with the command changes.
        set => SetProperty(ref _pallets, value);
    }

    /// <summary>
    /// Gets or sets the number of blue containers.
    /// </summary>
    public int BlueConteiners
    {
        get => _blueContainers;
        set => SetProperty(ref _blueContainers, value);
    }

    /// <summary>
    /// Gets the command that decreases the number of blue containers.
    /// </summary>
    public Command DecreaseBlueConteinersCommand
    {
        // Each read of this property builds a new Command, so a binding gets a fresh instance
        // every time it reads it; the count itself lives in the model, so this is harmless.
        get => new(() =>
        {
            // Zero is the floor, so a press at zero does nothing and the count never goes
            // negative.
            if (BlueConteiners <= 0)
                return;
            BlueConteiners--;
        });
    }

    /// <summary>
    /// Gets the command that increases the number of blue containers.
    /// </summary>
    public Command IncreaseBlueConteinersCommand
    {
        get => new(() =>
        {
            // There is no upper bound here; the count only stops growing at int.MaxValue, after
            // which it would wrap to a negative value.
            BlueConteiners++;
        });
    }

    /// <summary>
    /// Gets the command that decreases the number of pallets.
    /// </summary>
    public Command DecreasePalettsCommand
    {
        get => new(() =>
        {
            if (Pallets <= 0)
                return;
            Pallets--;
        });
    }

    /// <summary>
    /// Gets the command that increases the number of pallets.
    /// </summary>
    public Command IncreasePalettsCommand
    {
        get => new(() =>
        {
            Pallets++;
        });
    }

    /// <summary>
    /// Gets the command that closes the sheet with the packaging values.
    /// </summary>
    public ICommand ValidatePrimaryButtonCommand
    {
        get => new AsyncCommand(async () =>
        {
            // The result tuple is ordered blue containers first, then pallets, so the caller that
            // awaits the sheet must unpack it in that order; swapping either side swaps the two
            // counts.
            await _popupService.PopAsync<PackagingBottomsheetModel>((BlueConteiners, Pallets), true);
        });
    }

    /// <summary>
    /// Gets or sets the awaitable popup result.
    /// </summary>
    public TaskCompletionSource<object> AwaitResult { get; set; }
}
