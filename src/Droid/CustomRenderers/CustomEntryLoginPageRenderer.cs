/*
 * Entry renderer for the login page that draws entered text in white and otherwise keeps the base
 * renderer's look.
 */
using Android.Content;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

namespace PrideTro.Droid.CustomRenderers
{
	internal class CustomEntryLoginPageRenderer : EntryRenderer
	{
        public CustomEntryLoginPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Skipped when no native control exists.
            Control?.SetTextColor(global::Android.Graphics.Color.White);
        }
    }
}
