/*
 * Holds one axis's display name and its position text for binding; each setter returns early on an
 * equal string, otherwise stores the value and raises OnPropertyChanged with the property's own
 * name.
 */
using System;

namespace PrideTro.Monitor
{
    public class AxisLoc : PropertyChangeBase
    {
        private string axisName;

        public string AxisName
        {
            get { return axisName; }
            set
            {
                if (string.Equals(axisName, value))
                {
                    return;
                }
                    
                axisName = value;
                OnPropertyChanged(nameof(AxisName));
            }
        }

        private string axisValue;

        public string  AxisValue
        {
            get { return axisValue; }
            set
            {
                // Static string.Equals compares ordinally, so a value differing only in letter
                // case still counts as a change, while null to null does not.
                if (string.Equals(axisValue, value))
                    return;
                axisValue = value;
                OnPropertyChanged(nameof(AxisValue));
            }
        }



    }


}
