// Stand-in for the BarcodeScanning.Native.Maui package (not served here): only the members this project calls.
using System.Windows.Input;

namespace BarcodeScanning;

/// <summary>
/// The camera preview that reads barcodes. There is no camera here: the view shows nothing and
/// reads nothing.
/// </summary>
public class CameraView : View
{
    public static readonly BindableProperty CameraEnabledProperty = BindableProperty.Create(
        nameof(CameraEnabled), typeof(bool), typeof(CameraView), false);

    public static readonly BindableProperty AimModeProperty = BindableProperty.Create(
        nameof(AimMode), typeof(bool), typeof(CameraView), false);

    public static readonly BindableProperty VibrationOnDetectedProperty = BindableProperty.Create(
        nameof(VibrationOnDetected), typeof(bool), typeof(CameraView), false);

    public static readonly BindableProperty OnDetectionFinishedCommandProperty = BindableProperty.Create(
        nameof(OnDetectionFinishedCommand), typeof(ICommand), typeof(CameraView));

    public bool CameraEnabled
    {
        get => (bool)GetValue(CameraEnabledProperty);
        set => SetValue(CameraEnabledProperty, value);
    }

    public bool AimMode
    {
        get => (bool)GetValue(AimModeProperty);
        set => SetValue(AimModeProperty, value);
    }

    public bool VibrationOnDetected
    {
        get => (bool)GetValue(VibrationOnDetectedProperty);
        set => SetValue(VibrationOnDetectedProperty, value);
    }

    /// <summary>Runs with an IReadOnlySet&lt;BarcodeResult&gt; each time a detection finishes.</summary>
    public ICommand? OnDetectionFinishedCommand
    {
        get => (ICommand?)GetValue(OnDetectionFinishedCommandProperty);
        set => SetValue(OnDetectionFinishedCommandProperty, value);
    }
}
