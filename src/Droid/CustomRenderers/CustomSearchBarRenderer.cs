/*
 * Search bar renderer that tints the magnifier icon inside the native search view orange.
 */
using Android.Content;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using ImageView = Android.Widget.ImageView;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace PrideTro.Droid.CustomRenderers
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        public CustomSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            // The icon's id is looked up by resource name at run time; if the control is missing
            // or the found view is not an ImageView, the cast yields null and nothing is tinted.
            var searchViewIcon = Control?.FindViewById(Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null)) as ImageView;
            searchViewIcon?.SetColorFilter(Colors.Orange.ToAndroid());
        }
    }
}
