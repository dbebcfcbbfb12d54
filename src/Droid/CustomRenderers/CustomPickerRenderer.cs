/*
 * Picker renderer that clears padding and the native underline and makes the picker's own text
 * invisible.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;

namespace PrideTro.Droid.CustomRenderers
{
    public class CustomPickerRenderer : PickerRenderer
    {
        public CustomPickerRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            // Returns early during detach, when NewElement is null, or before a native control
            // exists.
            if (Control == null || e.NewElement == null) return;
            Control.SetPadding(0, 0,0, 0);
            // A transparent text color hides the chosen item's text; CustomPicker2Renderer is the
            // variant that shows it in white.
            Control.SetTextColor(global::Android.Graphics.Color.Transparent);
            //清除底線
            Control.BackgroundTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.Transparent);
        }
    }
}
