/*
 * Holds one auxiliary-function entry of the panel: a label, the key its state is queried by, its
 * on state and a pair of images for on and off. Setters notify only on a real change. Because of
 * that, IsOn, the one value the polling view model rewrites, raises an event only when the state
 * flips. The other values are filled in while the list is built.
 */
using System;

namespace PrideTro.VirtualPanel.Models
{
    class PLCStatus : ViewModelBase
    {
        private bool _IsOn;
        public bool IsOn
        {
            get => _IsOn;
            set
            {
                if (_IsOn == value)
                {
                    return;
                }

                _IsOn = value;
                OnPropertyChanged(nameof(IsOn));
            }
        }

        /// <summary>
        /// VirtualPanelModel fills ImageOn with the coloured picture and ImageOff with its grey _G
        /// twin, and prefixes both with the base address.
        /// </summary>
        private string _imageOn;
        public string ImageOn
        {
            get => _imageOn;
            set
            {
                if (string.Equals(_imageOn, value, StringComparison.Ordinal))
                {
                    return;
                }

                _imageOn = value;
                OnPropertyChanged(nameof(ImageOn));
            }
        }

        private string _imageOff;
        public string ImageOff
        {
            get => _imageOff;
            set
            {
                if (string.Equals(_imageOff, value, StringComparison.Ordinal))
                {
                    return;
                }

                _imageOff = value;
                OnPropertyChanged(nameof(ImageOff));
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

        /// <summary>
        /// Localized label, copied from the language resources when the entry is built; polling
        /// never changes it.
        /// </summary>
        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                if (string.Equals(_text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
    }
}
