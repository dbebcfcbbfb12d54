#if ANDROID
using Android.Content;
#endif

namespace PrideTro;

public partial class AppShell
{
    public AppShell()
    {
        InitializeComponent();
        // With no machine registered the app opens on LoadingPage (the first item), else on Home.
        if (App.Database.GetMachinesAsync().Result.Count > 0)
        {
            CurrentItem = Items[1];
        }
    }
}
