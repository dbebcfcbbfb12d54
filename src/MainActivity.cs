/*
 * Launcher activity that hosts the MAUI app full screen, with status and navigation bars hidden.
 * It closes the whole task when the home page sends FinishAffinity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;

namespace PrideTro;

/// <summary>
/// Listed configuration changes are handled in place, so rotation or a theme switch does not
/// recreate the activity; AdjustPan pans rather than resizes when the keyboard opens.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, WindowSoftInputMode = SoftInput.AdjustPan)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        Window.SetFlags(WindowManagerFlags.LayoutNoLimits, WindowManagerFlags.LayoutNoLimits); //引用最外層的 Layout，但 Statusbar 無法被關閉
        Window.AddFlags(WindowManagerFlags.TranslucentStatus); // 引用最外層的 Layout，但 Statusbar 無法被關閉
        Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LowProfile | SystemUiFlags.Fullscreen | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen | SystemUiFlags.ImmersiveSticky | SystemUiFlags.HideNavigation);

        // Window flags are set before base.OnCreate so they are already in place when MAUI builds
        // its content.
        base.OnCreate(savedInstanceState);

        // Home asks to close the app after the operator confirms "Close APP ?".
        MessagingCenter.Subscribe<HomePage>(this, "FinishAffinity", sender => FinishAffinity());
    }
}
