/*
 * Starts or stops the IDataCatcher that is a visual element's binding context. Objects that are
 * not a VisualElement, or whose context is not an IDataCatcher, are ignored.
 */
namespace PrideTro.Helpers
{
    internal static class ViewActivator
    {
        public static void Start(object visual)
        {
            // Exceptions from Start or Stop are swallowed, so callers never see them.
            try
            {
                ((visual as VisualElement)?.BindingContext as IDataCatcher)?.Start();
            }
            catch { }
        }

        public static void Stop(object visual)
        {
            try
            {
                ((visual as VisualElement)?.BindingContext as IDataCatcher)?.Stop();
            }
            catch { }
        }
    }
}
