/*
 * Handles the home page back button: closes an open flyout, or else asks whether to close the app.
 */
using PrideTro.Utils;

namespace PrideTro;
public partial class HomePage : ContentPage
{
    public HomePage()
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
    {
        int myThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

        System.Diagnostics.Debug.WriteLine("DoInBackground() $@@@ = " + myThreadID + "\n");
        if (Shell.Current.FlyoutIsPresented)
        {
            Shell.Current.FlyoutIsPresented = false;
        }
        else
        {
            // The alert isn't awaited; only an ok answer, read in the continuation, sends
            // FinishAffinity.
            DisplayAlert("Message", "Close APP ?", "ok", "cancel").ContinueWith((task) =>
            {
                if (task.Result)
                {
                    MessagingCenter.Send(this, "FinishAffinity");//Send this page pressed button message
                }
            });
        }
        // Returning true blocks the default back navigation in both branches.
        return true;
    }
}
