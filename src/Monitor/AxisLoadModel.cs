/*
 * Bindable pair of an item label and a numeric percentage; each setter returns early on an
 * unchanged value, so the base SetProperty is reached only when the value differs.
 */
using System;

namespace PrideTro.Monitor
{
    public class AxisLoadModel : PropertyChangeBase
    {
        private string itemName;

        public string ItemName
        {
            get { return itemName; }
            set 
            {
                if (string.Equals(itemName, value))
                {
                    return;
                }
                SetProperty(ref itemName, value);
            }
        }

        private double percentage;

        public double Percentage
        {
            get { return percentage; }
            set  
            {
                // Exact double comparison: a new reading that differs by any amount, however
                // small, still goes through SetProperty.
                if (percentage == value)
                {
                    return;
                }
                SetProperty(ref percentage, value);
            }
        }

    }
}
