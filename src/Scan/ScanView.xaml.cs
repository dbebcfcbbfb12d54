using BarcodeScanning;

namespace PrideTro.Scan;

/// <summary>
/// Scans a machine's match code and returns to the registration page with it, keeping the name
/// that was typed there.
/// </summary>
[QueryProperty(nameof(MatchCode), "MatchCode")]
[QueryProperty(nameof(MachineName), "MachineName")]
public partial class ScanView : ContentPage
{
    private bool returned;

    public ScanView()
    {
        InitializeComponent();
        camera.OnDetectionFinishedCommand = new Command<BarcodeResult[]>(OnDetected);
    }

    public string MatchCode { get; set; }

    public string MachineName { get; set; }

    private async void OnDetected(BarcodeResult[] results)
    {
        if (returned || results == null || results.Length == 0)
        {
            return;
        }
        returned = true;
        camera.CameraEnabled = false;
        // As escaped parameters, because Shell decodes each value it hands on: a Base64 code's "+"
        // would become a space.
        await Shell.Current.GoToAsync("..", new Dictionary<string, object>
        {
            ["MatchCode"] = Uri.EscapeDataString(results[0].RawValue),
            ["MachineName"] = Uri.EscapeDataString(MachineName ?? string.Empty),
        });
    }
}
