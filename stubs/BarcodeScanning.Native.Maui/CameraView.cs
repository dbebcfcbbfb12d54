// Stand-in for the BarcodeScanning.Native.Maui package: the phone's camera with barcode detection.
// There is no camera here; the phone stand-in (stubs/Host) shows it a code with ShowCode, and every
// enabled CameraView reports it through OnDetectionFinishedCommand as the real one reports a scan.
using System.Windows.Input;

namespace BarcodeScanning;

public enum CaptureQuality { Lowest, Low, Medium, High, Highest }

[Flags]
public enum BarcodeFormats { None = 0, QRCode = 1, DataMatrix = 2, Code128 = 4, All = 0xFFFF }

public class BarcodeResult
{
    public string RawValue { get; set; }

    public string DisplayValue { get; set; }
}

public class CameraView : View
{
    private static readonly List<WeakReference<CameraView>> views = new();

    public static readonly BindableProperty CameraEnabledProperty = BindableProperty.Create(nameof(CameraEnabled), typeof(bool), typeof(CameraView), false);
    public static readonly BindableProperty CaptureQualityProperty = BindableProperty.Create(nameof(CaptureQuality), typeof(CaptureQuality), typeof(CameraView), CaptureQuality.Medium);
    public static readonly BindableProperty ForceInvertedProperty = BindableProperty.Create(nameof(ForceInverted), typeof(bool), typeof(CameraView), false);
    public static readonly BindableProperty BarcodeSymbologiesProperty = BindableProperty.Create(nameof(BarcodeSymbologies), typeof(BarcodeFormats), typeof(CameraView), BarcodeFormats.All);
    public static readonly BindableProperty AimModeProperty = BindableProperty.Create(nameof(AimMode), typeof(bool), typeof(CameraView), false);
    public static readonly BindableProperty TapToFocusEnabledProperty = BindableProperty.Create(nameof(TapToFocusEnabled), typeof(bool), typeof(CameraView), false);
    public static readonly BindableProperty OnDetectionFinishedCommandProperty = BindableProperty.Create(nameof(OnDetectionFinishedCommand), typeof(ICommand), typeof(CameraView));

    public CameraView()
    {
        lock (views)
        {
            views.RemoveAll(v => !v.TryGetTarget(out _));
            views.Add(new WeakReference<CameraView>(this));
        }
    }

    public bool CameraEnabled { get => (bool)GetValue(CameraEnabledProperty); set => SetValue(CameraEnabledProperty, value); }
    public CaptureQuality CaptureQuality { get => (CaptureQuality)GetValue(CaptureQualityProperty); set => SetValue(CaptureQualityProperty, value); }
    public bool ForceInverted { get => (bool)GetValue(ForceInvertedProperty); set => SetValue(ForceInvertedProperty, value); }
    public BarcodeFormats BarcodeSymbologies { get => (BarcodeFormats)GetValue(BarcodeSymbologiesProperty); set => SetValue(BarcodeSymbologiesProperty, value); }
    public bool AimMode { get => (bool)GetValue(AimModeProperty); set => SetValue(AimModeProperty, value); }
    public bool TapToFocusEnabled { get => (bool)GetValue(TapToFocusEnabledProperty); set => SetValue(TapToFocusEnabledProperty, value); }
    public ICommand OnDetectionFinishedCommand { get => (ICommand)GetValue(OnDetectionFinishedCommandProperty); set => SetValue(OnDetectionFinishedCommandProperty, value); }

    /// <summary>
    /// Puts a code in front of the camera: each enabled camera view reports it. Returns how many did.
    /// </summary>
    public static int ShowCode(string code)
    {
        List<CameraView> enabled;
        lock (views)
        {
            enabled = views.Select(v => v.TryGetTarget(out var view) ? view : null).Where(v => v != null && v.CameraEnabled).ToList();
        }
        var results = new[] { new BarcodeResult { RawValue = code, DisplayValue = code } };
        foreach (var view in enabled)
        {
            view.OnDetectionFinishedCommand?.Execute(results);
        }
        return enabled.Count;
    }
}

public static class Methods
{
    /// <summary>
    /// Whether the phone grants the camera; the phone stand-in sets it.
    /// </summary>
    public static bool CameraPermissionGranted { get; set; } = true;

    public static Task<bool> AskForRequiredPermissionAsync() => Task.FromResult(CameraPermissionGranted);
}
