/*
 * Bindable line of NC program text paired with a background colour; both setters return early on
 * an equal value, otherwise store it and raise OnPropertyChanged under the property's name.
 */
using System;

namespace PrideTro.Monitor
{
    public class NcCodeLineModel : PropertyChangeBase
    {
        private string _myText;

        public string myText
        {
            get { return _myText; }
            set 
            {
                if (string.Equals(_myText, value))
                {
                    return;
                }
                _myText = value;
                OnPropertyChanged(nameof(myText));
            }
        }

        /// <summary>
        /// Starts as transparent, so a new line shows no background colour until one is assigned.
        /// </summary>
        private Color _myBackgroundColor = Colors.Transparent;

        public Color myBackgroundColor
        {
            get { return _myBackgroundColor; }
            set
            {
                if (Equals(_myBackgroundColor, value))
                {
                    return;
                }
                _myBackgroundColor = value;
                OnPropertyChanged(nameof(myBackgroundColor));
            }
        }




    }
}
