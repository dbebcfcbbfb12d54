/*
 * Android renderer for date pickers that hides the native underline and draws the date text in
 * white once a native control and an element are both present.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;

namespace PrideTro.Droid.CustomRenderers
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        public CustomDatePickerRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // Styling is skipped while detaching, when NewElement is null, or before a native
            // control exists.
            if (Control == null || e.NewElement == null) return;
            //清除底線
            Control.BackgroundTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.Transparent);
            Control.SetTextColor(global::Android.Graphics.Color.White);
        }
    }
}
