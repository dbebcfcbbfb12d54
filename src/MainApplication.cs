/*
 * Android application entry point that builds the app through MauiProgram.CreateMauiApp; the
 * runtime uses the handle constructor.
 */
using System;
using System.Runtime;


using Android.App;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;

namespace PrideTro;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
    {
    }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
