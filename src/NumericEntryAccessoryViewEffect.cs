/*
 * Routing effect resolved to the platform effect registered as
 * PrideTro.NumericEntryAccessoryViewEffect.
 */
using Microsoft.Maui.Controls;

namespace PrideTro
{
    public class NumericEntryAccessoryViewEffect : RoutingEffect
    {
        public NumericEntryAccessoryViewEffect()
            : base("PrideTro.NumericEntryAccessoryViewEffect")
        {
        }

        
    }
}
