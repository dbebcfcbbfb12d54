using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using DynamicToast;
using PrideTro.Extensions;
using PrideTro.Models;
using PrideTro.Resources.Localization;
using PrideTro.Utils;

namespace PrideTro.ToolOffset
{
    /// <summary>
    /// The tool offset table of the current machine: loaded a block at a time as the list reaches
    /// its end, searched by offset number, and edited in place, each changed value written at
    /// once.
    /// </summary>
    class ToolOffsetViewModel : ViewModelBase
    {
        public const int BlockSize = 20;

        private readonly INcLinkerWebApi webApi = NcLinkerWebApiFactory.CreateInstance();
        private readonly Dictionary<int, ToolOffsetModel> originals = new();
        private string title;
        private bool isLoading;
        private int count;
        private int unit;
        private CollectionView collectionView;

        public ToolOffsetViewModel()
        {
            Language = new ToolOffsetLanguageModel();
            var machine = ((App)Application.Current).CurrentMachine;
            webApi.IP = machine.IP;
            Title = $"{language.TitleToolOffset} - {machine.Name}";
        }

        public string Title { get => title; set => SetProperty(ref title, value); }

        public bool IsLoading { get => isLoading; set => SetProperty(ref isLoading, value); }

        public ToastAction ShowToast { get; } = new ToastAction();

        public ObservableCollection<ToolOffsetModel> ToolOffsetTable { get; } = new();

        public ICommand ContentPageAppearingCommand => new Command(async () =>
        {
            if (ToolOffsetTable.Count > 0) return;
            var unitResult = await webApi.NcUnit();
            if (unitResult.State == 0) unit = unitResult.Values;
            var result = await webApi.GetToolOffsetCount();
            count = result.State == 0 ? result.Values : 0;
            await LoadNextBlockAsync();
        });

        public ICommand ContentPageDisappearingCommand => new Command(() => IsLoading = false);

        public ICommand LoadMoreDataCommand => new Command(async () => await LoadNextBlockAsync());

        public ICommand ToolNumberSearchCommand => new Command<string>(async text => await SearchAsync(text));

        public ICommand CollectionViewBindingContextChangedCommand => new Command<ElementEventObject>(e => collectionView = e?.Sender as CollectionView);

        public ICommand ToolOffsetTableScrolledCommand => new Command<ElementEventObject>(async e =>
        {
            if (e?.EventArgs is ItemsViewScrolledEventArgs args && args.LastVisibleItemIndex >= ToolOffsetTable.Count - 1)
            {
                await LoadNextBlockAsync();
            }
        });

        /// <summary>
        /// Loads the offsets after the last loaded one, up to a block, while any are left.
        /// </summary>
        private async Task LoadNextBlockAsync()
        {
            var first = ToolOffsetTable.Count + 1;
            if (IsLoading || first > count) return;
            IsLoading = true;
            var last = Math.Min(first + BlockSize - 1, count);
            var result = await webApi.GetToolOffsetData(first, last);
            if (result.State == 0)
            {
                var block = result.Values;
                for (int i = 0; i < block.Length.Count; i++)
                {
                    var row = new ToolOffsetModel
                    {
                        Index = first + i,
                        Language = Language,
                        ToolLength = Text(block.Length[i]),
                        ToolLengthWear = Text(block.LengthWear[i]),
                        ToolRadius = Text(block.Radius[i]),
                        ToolRadiusWear = Text(block.RadiusWear[i]),
                        Edited = OnRowEdited,
                    };
                    originals[row.Index] = row.Copy();
                    ToolOffsetTable.Add(row);
                }
            }
            IsLoading = false;
        }

        private string Text(double value) => value.ToUnitString(unit);

        /// <summary>
        /// Loads the table up to the offset number, marks its row and scrolls to it; anything
        /// that is not an offset number of this machine is ignored.
        /// </summary>
        private async Task SearchAsync(string text)
        {
            if (!int.TryParse(text, out var number) || number < 1 || number > count) return;
            while (ToolOffsetTable.Count < number)
            {
                var loaded = ToolOffsetTable.Count;
                await LoadNextBlockAsync();
                if (ToolOffsetTable.Count == loaded) return;
            }
            foreach (var row in ToolOffsetTable) row.IsSelected = false;
            var found = ToolOffsetTable[number - 1];
            found.IsSelected = true;
            collectionView?.ScrollTo(found, position: ScrollToPosition.Center, animate: true);
        }

        /// <summary>
        /// Writes each of the row's four values that is a number and differs from what was last
        /// read or written, and tells whether the controller took it; a refused value is put back
        /// to that one, so that nothing writes it later.
        /// </summary>
        private async void OnRowEdited(ToolOffsetModel row)
        {
            var original = originals[row.Index];
            if (row.IsEqual(original)) return;
            var fields = new (string Now, string Before, Func<int, double, Task<WebApiResultBaseModel<double>>> Write, Action<string> Restore)[]
            {
                (row.ToolLength, original.ToolLength, webApi.SetToolCompL, v => row.ToolLength = v),
                (row.ToolLengthWear, original.ToolLengthWear, webApi.SetToolCompWL, v => row.ToolLengthWear = v),
                (row.ToolRadius, original.ToolRadius, webApi.SetToolCompD, v => row.ToolRadius = v),
                (row.ToolRadiusWear, original.ToolRadiusWear, webApi.SetToolCompWD, v => row.ToolRadiusWear = v),
            };
            foreach (var (now, before, write, restore) in fields)
            {
                if (now == before || !double.TryParse(now, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) continue;
                var result = await write(row.Index, value);
                if (result.State == 0)
                {
                    ShowToast.ShowToastAction(DynamicToastTypes.Success, ((ToolOffsetLanguageModel)Language).Success);
                }
                else
                {
                    restore(before);
                    // Setting the shown pair again makes its entries show the restored value.
                    row.TLength = row.TLength;
                    row.TMeasure = row.TMeasure;
                    ShowToast.ShowToastAction(DynamicToastTypes.Error, ((ToolOffsetLanguageModel)Language).Fail);
                }
                originals[row.Index] = row.Copy();
            }
        }
    }
}
