// Stand-in for the BarcodeScanning.Native.Maui package (not served here): only the members this project calls.
using System.Windows.Input;

namespace BarcodeScanning;

/// <summary>
/// The camera preview that reads barcodes. There is no camera here: the view shows nothing, and
/// codes reach it only through ReportDetection.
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

    /// <summary>
    /// What the camera would do on reading codes: while the camera is on, hands them to
    /// OnDetectionFinishedCommand. Returns whether the command ran.
    /// </summary>
    public bool ReportDetection(params string[] rawValues)
    {
        if (!CameraEnabled)
        {
            return false;
        }

        IReadOnlySet<BarcodeResult> results =
            rawValues.Select(rawValue => new BarcodeResult { RawValue = rawValue }).ToHashSet();

        if (OnDetectionFinishedCommand?.CanExecute(results) != true)
        {
            return false;
        }

        OnDetectionFinishedCommand.Execute(results);
        return true;
    }
}
