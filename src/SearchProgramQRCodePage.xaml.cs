using BarcodeScanning;
using PrideTro.Utils;

namespace PrideTro;

public partial class SearchProgramQRCodePage : ContentPage
{
    public SearchProgramQRCodePage()
    {
        
        // Also creates the XAML-declared view model used as BindingContext.
        InitializeComponent();
        
    }
}
