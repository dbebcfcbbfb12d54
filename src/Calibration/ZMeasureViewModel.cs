using System.Globalization;
using System.Windows.Input;
using PrideTro.Monitor;
using PrideTro.Resources.Localization;

namespace PrideTro.Calibration;

using DynamicToast = global::DynamicToast;

/// <summary>
/// The Z measure tab: the spindle tool's length, taken on the tool setter with the hand-wheel
/// button and written as that tool's length offset. Works as XYMeasureViewModel does: Start
/// reads the controller and polls the machine position and the hand-wheel button; a short press
/// takes the point; Calculate shows the result in the MessageBox; Yes writes it.
/// </summary>
public class ZMeasureViewModel : PropertyChangeBase, IDataCatcher
{
    private readonly INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();
    private CancellationTokenSource tokenSource;
    private int count_timer;
    private bool pointRequested;
    private int spindleToolNumber;
    private string standardToolLength;
    private string setterHeight;
    private string spindleToolOffset;
    private string hintMessage;
    private double? zPoint;
    private bool isMetric = true;
    private int axisNum = 3;
    private List<AxisLoc> machineAxes = new();
    private ContentView messageBox;
    private bool messageBoxShow;

    public ZMeasureViewModel()
    {
        _webApi.IP = ((App)Application.Current).CurrentMachine.IP;
    }

    public string ToolNumberTitle => language.ToolNumber;
    public string StandardToolTitle => language.StandardTool;
    public string SetterHeightTitle => language.SetterHeigh;
    public string SpindleToolOffsetTitle => language.SpindleToolOffset;
    public string ToolLengthTitle => language.ToolLength;
    public string MachinePositionTitle => language.MachinePosition;

    public int SpindleToolNumber { get => spindleToolNumber; set => SetProperty(ref spindleToolNumber, value); }
    public string StandardToolLength { get => standardToolLength; set => SetProperty(ref standardToolLength, value); }
    public string SetterHeight { get => setterHeight; set => SetProperty(ref setterHeight, value); }
    public string SpindleToolOffset { get => spindleToolOffset; set => SetProperty(ref spindleToolOffset, value); }
    public string HintMessage { get => hintMessage; set => SetProperty(ref hintMessage, value); }
    public bool IsMetric { get => isMetric; set => SetProperty(ref isMetric, value); }
    public int AxisNum { get => axisNum; set => SetProperty(ref axisNum, value); }
    public List<AxisLoc> MachineAxes { get => machineAxes; set => SetProperty(ref machineAxes, value); }
    public ContentView MessageBox { get => messageBox; set => SetProperty(ref messageBox, value); }
    public bool MessageBoxShow { get => messageBoxShow; set => SetProperty(ref messageBoxShow, value); }
    public DynamicToast.ToastAction ShowToast { get; } = new DynamicToast.ToastAction();

    /// <summary>
    /// The machine Z taken with the hand-wheel button, or none yet.
    /// </summary>
    public double? ZPoint
    {
        get => zPoint;
        set
        {
            if (!SetProperty(ref zPoint, value)) return;
            OnPropertyChanged(nameof(IsMeasureFinished));
            OnPropertyChanged(nameof(ZPointText));
        }
    }

    public bool IsMeasureFinished => ZPoint.HasValue;

    public string ZPointText => ZPoint.HasValue ? Format(ZPoint.Value) : string.Empty;

    private string Format(double value) => IsMetric ? value.ToString("#0.000") : value.ToString("#0.0000");

    public ICommand StandardToolLengthCompletedCommand => new Command<Utils.ElementEventObject>(obj =>
        _ = WriteAsync(obj, _webApi.SetStandardToolLength, _webApi.GetStandardToolLength, value => StandardToolLength = value));

    public ICommand SetterHeightCompletedCommand => new Command<Utils.ElementEventObject>(obj =>
        _ = WriteAsync(obj, _webApi.SetZAixsSetterHeight, _webApi.GetZAixsSetterHeight, value => SetterHeight = value));

    public ICommand ResetCommand => new Command(() => ZPoint = null);

    public ICommand CalculateCommand => new Command(CalculateExecute);

    public async void Start()
    {
        var unit = await _webApi.GetNcCalibrationUnit();
        IsMetric = unit.Values == 0;
        var axes = await _webApi.AxisNum();
        AxisNum = axes.State == 0 ? axes.Values : 3;
        MachineAxes = Enumerable.Range(0, AxisNum).Select(i => new AxisLoc()).ToList();
        var tool = await _webApi.GetCalibrationSpindleToolNumber();
        if (tool.State == 0) SpindleToolNumber = tool.Values;
        await ReadAsync(_webApi.GetStandardToolLength, value => StandardToolLength = value);
        await ReadAsync(_webApi.GetZAixsSetterHeight, value => SetterHeight = value);
        await ReadAsync(_webApi.GetToolLengthBySpindleOffset, value => SpindleToolOffset = value);

        tokenSource = new CancellationTokenSource();
        _ = Task.Run(() => PollAsync(tokenSource.Token));
    }

    public void Stop()
    {
        tokenSource?.Cancel();
    }

    private async Task ReadAsync(Func<Task<Models.WebApiResultBaseModel<string>>> read, Action<string> show)
    {
        var response = await read();
        if (response.State == 0 && double.TryParse(response.Values, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
        {
            show(Format(value));
        }
    }

    /// <summary>
    /// Writes a length typed in an entry, as XY's tool diameter is written: text that is not a
    /// number is refused and the controller's value is shown again.
    /// </summary>
    private async Task WriteAsync(Utils.ElementEventObject obj, Func<string, Task<Models.WebApiResultBaseModel<string>>> write,
        Func<Task<Models.WebApiResultBaseModel<string>>> read, Action<string> show)
    {
        var text = (obj?.Sender as Entry)?.Text;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
            && (await write(value.ToString(CultureInfo.InvariantCulture))).State == 0)
        {
            show(Format(value));
            ShowToast.ShowToastAction(DynamicToast.DynamicToastTypes.Success, language.Success);
            return;
        }
        await ReadAsync(read, show);
        ShowToast.ShowToastAction(DynamicToast.DynamicToastTypes.Error, language.Fail);
    }

    /// <summary>
    /// Polls the machine position and the hand-wheel button (X bit 543) as XY measure does: a
    /// press of 1 to 11 polls of 250 ms takes the Z point when released, 12 or more clears it.
    /// </summary>
    private async Task PollAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            var position = await _webApi.GetCalibrationMachLoc();
            if (position.State == 0)
            {
                foreach (var (axis, index) in position.Values.Select((axis, index) => (axis, index)).Where(a => a.index < MachineAxes.Count))
                {
                    MachineAxes[index].AxisName = axis.Key;
                    MachineAxes[index].AxisValue = axis.Value;
                }
                if (pointRequested && MachineAxes.Count > 2)
                {
                    pointRequested = false;
                    ZPoint = 0.0.valueAddition(MachineAxes[2].AxisValue);
                }
            }

            var handle = await _webApi.GetXbitOn(543);
            if (handle.State == 0 && handle.Values)
            {
                count_timer++;
                HintMessage = count_timer < 8 ? language.OneSecondInput2 : language.ThreeSecondClear;
                if (count_timer == 1)
                {
                    await _webApi.SetBeepOn(true);
                    await Task.Delay(200);
                    await _webApi.SetBeepOn(false);
                }
            }
            else
            {
                // A point is taken only while the machine is in hand-wheel mode.
                if (count_timer >= 1 && count_timer < 12 && !IsMeasureFinished) pointRequested = (await _webApi.GetIsHandleOn()).Values;
                else if (count_timer >= 12) ZPoint = null;
                count_timer = 0;
                HintMessage = string.Empty;
            }
            await Task.Delay(250);
        }
    }

    /// <summary>
    /// The tool length: the standard tool's length plus how far the spindle tool's tip stood
    /// from where the standard tool touches the setter,
    /// ToolLength = StandardToolLength + (Z - SetterHeight).
    /// Yes writes it as the spindle tool's length offset and reads the offset back.
    /// </summary>
    private void CalculateExecute()
    {
        if (!ZPoint.HasValue) return;
        var toolLength = Math.Round(0.0.valueAddition(StandardToolLength) + ZPoint.Value.valueSubtraction(SetterHeight), 3);
        var dialog = new MessageBox(true) { PointName = language.ToolLength };
        dialog.XYZAxisShowHide(MeasureStyle.Z_Position);
        dialog.ZAxisValue = Format(toolLength);
        dialog.CloseMessage += () =>
        {
            MessageBox = null;
            MessageBoxShow = false;
        };
        dialog.ConfirmClicked += async (sender, e) =>
        {
            var response = await _webApi.SetToolCompL(SpindleToolNumber, toolLength);
            ShowToast.ShowToastAction(response.State == 0 ? DynamicToast.DynamicToastTypes.Success : DynamicToast.DynamicToastTypes.Error,
                response.State == 0 ? language.Success : language.Fail);
            await ReadAsync(_webApi.GetToolLengthBySpindleOffset, value => SpindleToolOffset = value);
            ZPoint = null;
        };
        MessageBox = dialog;
        MessageBoxShow = true;
    }
}
