/*
 * Holds one tool offset row for an editable grid: the length, length wear, radius and radius wear
 * as strings, plus a tool image index and a selection flag. The setters raise change notifications
 * only when the value actually changes. CellType picks which pair the row's TLength and TMeasure
 * entries show and write through. Entry edits call the Edited callback, and Copy with IsEqual lets
 * a caller snapshot a row and compare against it later.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace PrideTro.ToolOffset
{
    /// <summary>
    /// Label texts for the offset page, each read once from the localized resources when an
    /// instance is built.
    /// </summary>
    class ToolOffsetLanguageModel : ILanguage
    {
        public string LengthComp { get; set; } = Resources.Localization.language.LengthComp;
        public string LengthWear { get; set; } = Resources.Localization.language.LengthWear;
        public string RadiusComp { get; set; } = Resources.Localization.language.RadiusComp;
        public string RadiusWear { get; set; } = Resources.Localization.language.RadiusWear;

        public string Success { get; set; } = Resources.Localization.language.Success;
        public string Fail { get; set; } = Resources.Localization.language.Fail;

        public string SearchPlaceHolder { get; set; } = Resources.Localization.language.SearchPlaceHolder;
    }

    class ToolOffsetModel : ViewModelBase
    {
        private int originalToolImage; // To store the original tool image

        private int index;
        public int Index
        {
            get => index;
            set
            {
                // Integer setters here compare by value and string setters compare ordinally, so
                // setting the same value again raises no change event.
                if (index == value)
                    return;
                index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        private string toolLength;
        public string ToolLength
        {
            get => toolLength;
            set
            {
                if (string.Equals(toolLength, value, StringComparison.Ordinal))
                    return;
                toolLength = value;
                OnPropertyChanged(nameof(ToolLength));
            }
        }

        private string toolLengthWear;
        public string ToolLengthWear
        {
            get => toolLengthWear;
            set
            {
                if (string.Equals(toolLengthWear, value, StringComparison.Ordinal))
                    return;
                toolLengthWear = value;
                OnPropertyChanged(nameof(ToolLengthWear));
            }
        }

        private string toolRadius;
        public string ToolRadius
        {
            get => toolRadius;
            set
            {
                if (string.Equals(toolRadius, value, StringComparison.Ordinal))
                    return;
                toolRadius = value;
                OnPropertyChanged(nameof(ToolRadius));
            }
        }

        private string toolRadiusWear;
        public string ToolRadiusWear
        {
            get => toolRadiusWear;
            set
            {
                if (string.Equals(toolRadiusWear, value, StringComparison.Ordinal))
                    return;
                toolRadiusWear = value;
                OnPropertyChanged(nameof(ToolRadiusWear));
            }
        }

        private int toolImgIndex;
        public int ToolImgIndex
        {
            get => toolImgIndex;
            set
            {
                if (toolImgIndex == value)
                    return;
                toolImgIndex = value;
                OnPropertyChanged(nameof(ToolImgIndex));
            }
        }

        private bool isToolImageModify = false;
        public bool IsToolImageModify
        {
            get => isToolImageModify;
            set
            {
                if (isToolImageModify == value) return;

                // The original image is captured only on a false-to-true change. While the flag
                // stays true, later ToolImgIndex changes don't overwrite it, so
                // ResetToolImageToOriginal returns to the value from the moment editing began.
                if (!isToolImageModify && value)
                {
                    originalToolImage = ToolImgIndex; // Save the original value when switching from false to true
                }

                SetProperty(ref isToolImageModify, value);
            }
        }


        /// <summary>
        /// The offset number, as the row shows it.
        /// </summary>
        public int ToolNumber => Index;

        private string cellType = "Down";

        /// <summary>
        /// Which pair the row shows and edits: "Down" the length and its wear, "Up" the radius
        /// and its wear.
        /// </summary>
        public string CellType
        {
            get => cellType;
            set
            {
                // Setting the same type raises nothing; on a real change the three members derived
                // from CellType are notified, so the bound entries and header switch pairs.
                if (!SetProperty(ref cellType, value)) return;
                OnPropertyChanged(nameof(TLength));
                OnPropertyChanged(nameof(TMeasure));
                OnPropertyChanged(nameof(SetLengths));
            }
        }

        /// <summary>
        /// Any value other than "Down", not only "Up", flips to "Down".
        /// </summary>
        public void SwitchCellType() => CellType = CellType == "Down" ? "Up" : "Down";

        /// <summary>
        /// The shown pair's value: the length, or the radius.
        /// </summary>
        public string TLength
        {
            get => CellType == "Down" ? ToolLength : ToolRadius;
            set
            {
                // Writes go to the length or the radius according to CellType, and that property
                // notifies its own change only when the text differs.
                if (CellType == "Down") ToolLength = value; else ToolRadius = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The shown pair's wear.
        /// </summary>
        public string TMeasure
        {
            get => CellType == "Down" ? ToolLengthWear : ToolRadiusWear;
            set
            {
                // Same routing as TLength, to the length wear or the radius wear.
                if (CellType == "Down") ToolLengthWear = value; else ToolRadiusWear = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnableMeasure => true;

        /// <summary>
        /// When Language is not a ToolOffsetLanguageModel, including when it is null, a fresh one
        /// is built on each read so the labels still come from the localized resources.
        /// </summary>
        private ToolOffsetLanguageModel Labels => Language as ToolOffsetLanguageModel ?? new ToolOffsetLanguageModel();

        public string OffsetDownText => Labels.LengthComp;

        public string OffsetUpText => Labels.RadiusComp;

        /// <summary>
        /// The names of the shown pair.
        /// </summary>
        public string SetLengths => CellType == "Down"
            ? $"{Labels.LengthComp} / {Labels.LengthWear}"
            : $"{Labels.RadiusComp} / {Labels.RadiusWear}";

        private bool isSelected;

        /// <summary>
        /// Marks the row that a search found.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Only a real change refreshes the two colors: a selected row is orange with white
                // text, otherwise white with black text.
                if (!SetProperty(ref isSelected, value)) return;
                OnPropertyChanged(nameof(SelectedItemColor));
                OnPropertyChanged(nameof(SelectedTextColor));
            }
        }

        public Color SelectedItemColor => IsSelected ? Colors.Orange : Colors.White;

        public Color SelectedTextColor => IsSelected ? Colors.White : Colors.Black;

        /// <summary>
        /// Told when one of the row's entries changed; the page's view model writes what changed.
        /// </summary>
        public Action<ToolOffsetModel> Edited { get; set; }

        /// <summary>
        /// Each read builds a new command; running it hands this row to whatever Edited holds, and
        /// does nothing when Edited is null.
        /// </summary>
        public ICommand EntryTextChangedCommand => new Command(() => Edited?.Invoke(this));

        public void ResetToolImageToOriginal()
        {
            // If IsToolImageModify was never switched on, originalToolImage still holds its
            // default 0, so the image index becomes 0.
            ToolImgIndex = originalToolImage; // Reset to original value
        }

        public bool IsEqual(ToolOffsetModel model)
        {
            // Index and ToolImgIndex are not compared, so two rows differing only in those count
            // as equal; two null strings match.
            return ToolLength == model.ToolLength
                && ToolLengthWear == model.ToolLengthWear
                && ToolRadius == model.ToolRadius
                && ToolRadiusWear == model.ToolRadiusWear
                && IsToolImageModify == model.IsToolImageModify;
        }

        public ToolOffsetModel Copy()
        {
            // ToolImgIndex is assigned before IsToolImageModify, so when the copied flag is true
            // its setter saves the copied image index as the copy's original; for example, image 3
            // with the flag on gives a copy that resets to 3. CellType, IsSelected and Edited are
            // not carried over.
            return new ToolOffsetModel
            {
                Index = Index,
                ToolLength = ToolLength,
                ToolLengthWear = ToolLengthWear,
                ToolRadius = ToolRadius,
                ToolRadiusWear = ToolRadiusWear,
                ToolImgIndex = ToolImgIndex,
                IsToolImageModify = IsToolImageModify,
            };
        }
    }
}
