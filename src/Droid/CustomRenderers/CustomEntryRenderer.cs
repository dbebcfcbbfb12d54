/*
 * Entry renderer that strips the native background and padding and sets white text, giving a
 * borderless field.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

namespace PrideTro.Droid.CustomRenderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // Replacing the whole background drawable removes the native underline along with
                // any other background styling.
                Control.Background = new ColorDrawable(global::Android.Graphics.Color.Transparent);
                Control.SetTextColor(global::Android.Graphics.Color.White);
                // Zero padding lets the text sit flush with the field's bounds.
                Control.SetPadding(0, 0, 0, 0);
            }
        }
    }
}
