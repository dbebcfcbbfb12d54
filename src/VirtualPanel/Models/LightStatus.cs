/*
 * Holds one indicator of the panel: its image path, the key its state is queried by, and whether
 * it is lit. Every setter stores the value and raises a change notification only when it differs,
 * so a poll that returns the same state triggers no update.
 */
using System;

namespace PrideTro.VirtualPanel.Models
{
    class LightStatus : ViewModelBase
    {
        private bool _IsOn;
        public bool IsOn
        {
            get => _IsOn;
            set
            {
                if(_IsOn == value)
                {
                    return;
                }

                _IsOn = value;
                OnPropertyChanged(nameof(IsOn));
            }
        }

        private string _image;
        public string Image
        {
            get => _image;
            set
            {
                // Ordinal comparison, so two paths that differ only in letter case still count as
                // a change.
                if (string.Equals(_image, value, StringComparison.Ordinal))
                {
                    return;
                }

                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        private string _api;
        public string Api
        {
            get => _api;
            set
            {
                if (string.Equals(_api, value, StringComparison.Ordinal))
                {
                    return;
                }

                _api = value;
                OnPropertyChanged(nameof(Api));
            }
        }
    }
}
