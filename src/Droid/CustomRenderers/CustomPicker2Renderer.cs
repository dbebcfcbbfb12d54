/*
 * Picker renderer giving a borderless picker with white text, unlike CustomPickerRenderer, which
 * makes its text transparent.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;

namespace PrideTro.Droid.CustomRenderers
{
    public class CustomPicker2Renderer : PickerRenderer
    {
        public CustomPicker2Renderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            // Nothing is styled during detach, when NewElement is null, or without a native
            // control.
            if (Control == null || e.NewElement == null) return;
            // Padding is cleared first so the text sits flush with the picker's bounds.
            Control.SetPadding(0, 0, 0, 0);
            Control.SetTextColor(global::Android.Graphics.Color.White);
            //清除底線
            Control.BackgroundTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.Transparent);
        }
    }
}
