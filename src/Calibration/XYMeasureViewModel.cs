/*
 * Takes up to five probe points through INcLinkerWebApi and turns them into work-coordinate
 * offsets and/or an angle stored in a variable from #500 to #531. Start reads the controller's
 * settings and launches two polling loops that pass work to each other through handleStatus.
 * GetIsHandleOn2 times presses on input bit 543 and sets Input or Clear, and
 * GetMachinePosAndDetectMeasured2 reads the machine position and, on Input, stores it through
 * SetMeasurePoints. IniMeasureProgressPoint restarts the point rows and progress buttons when the
 * style or corner is chosen, on reset and on a long press. CalculateOffsetExecute computes the
 * result for the current style and writes it only once the dialog is confirmed; Stop ends the
 * loops.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using PrideTro.Monitor;
using PrideTro.Utils;

namespace PrideTro.Calibration;

using DynamicToast = global::DynamicToast;

/// <summary>
/// Picker positions map to controller numbers by fixed offsets: measure style index + 1, coordinate
/// system index + 1 (G54 is 1, G54.1P1 is 7), and angle variable index + 500 (index 3 is #503).
/// </summary>
public class XYMeasureViewModel : PropertyChangeBase, IDataCatcher
{
    /// <summary>
    /// One diagram for each style that has no corner choice; the four corner styles use the
    /// four-image arrays below instead.
    /// </summary>
    private ImageSource imageSourceX_Center;
    private ImageSource imageSourceY_Center;
    private ImageSource imageSourceXY_CircleCenter;
    private ImageSource imageSourceX_Angle;
    private ImageSource imageSourceXY_Center_XAngle;
    private ImageSource imageSourceXY_Center;
    /// <summary>
    /// Each corner array holds four images in the order of the CornerStyle values, because
    /// MeasureCornerFilter indexes it with (int)cornerStyle.
    /// </summary>
    private ImageSource[] imageSourcesCorner_Outside;
    private ImageSource[] imageSourcesCorner_Inside;
    private ImageSource[] imageSourcesCorner_XAngle;
    private ImageSource[] imageSourcesRECTCorner_XAngle;
    /// <summary>
    /// Every call goes to the machine whose IP the constructor copies from the application's
    /// current machine.
    /// </summary>
    private INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();
    /// <summary>
    /// True until the first Start has read the unit and axis count and built the axis lists; later
    /// Starts skip that block.
    /// </summary>
    private bool IniFlag = true;

    // =============
    // other
    private double ResultX;
    /// <summary>
    /// ResultX, ResultY and ResultAngle hold the last result of CalculateOffsetExecute; a style
    /// that matches no case there leaves the previous values in place.
    /// </summary>
    private double ResultY;
    private string ResultAngle;
    /// <summary>
    /// Angle variable number as text, kept in step with VarNoSelectedIndex + 500 whenever it is
    /// read from or written to the controller.
    /// </summary>
    private string varNo;
    /// <summary>
    /// Name of the chosen coordinate system, such as "G55"; null when the controller's reply
    /// matched no entry of CoordinatePositionItems.
    /// </summary>
    private string workCoordNo;
    /// <summary>
    /// Consecutive polls of GetIsHandleOn2 that found bit 543 on; set back to 0 by the first poll
    /// that finds it off.
    /// </summary>
    private int count_timer = 0;
    /// <summary>
    /// Row of the last point taken, -1 while none is taken; SetMeasurePoints moves it up by one per
    /// point and IniMeasureProgressPoint puts it back to -1.
    /// </summary>
    private int checkSettingPointNum = -1;
    /// <summary>
    /// Passes work between the loops: GetIsHandleOn2 (or TestExecute) sets Input or Clear, and
    /// GetMachinePosAndDetectMeasured2 acts on it and sets it back to None. While IsMeasureFinished
    /// is true it stays set, so it is acted on after the next reset.
    /// </summary>
    private HandleStatus handleStatus;
    /// <summary>
    /// Both modes are parsed from picker indices with Enum.TryParse on the number's text, so an
    /// index with no enum name, such as -1, still parses and ends up in the default branches.
    /// </summary>
    private CornerStyle selectedCornerMode;
    private MeasureStyle selectedMeasureMode;
    /// <summary>
    /// Rows are points P1 to P5, columns X, Y and Z; five rows cover the largest style,
    /// XY_Center_XAngle.
    /// </summary>
    private double[,] measurePoints;
    /// <summary>
    /// One source per polling loop, replaced on every Start and cancelled by Stop.
    /// </summary>
    private CancellationTokenSource positionTokenSource;
    private CancellationTokenSource handleTokenSource;
    /// <summary>
    /// Backs MachineAxes, the live machine position rewritten by every position poll.
    /// </summary>
    private List<AxisLoc> axisLocs;
    /// <summary>
    /// Backs WorkpieceAxes, the offsets of the chosen coordinate system as last read from the
    /// controller.
    /// </summary>
    private List<AxisLoc> workAxisLocs;
    /// <summary>
    /// JSON deep copy of WorkpieceAxes that SetMeasurePoints measures against. It is renewed in
    /// Start, on a coordinate system change and after a confirmed write, so refreshing
    /// WorkpieceAxes alone does not change how points are taken.
    /// </summary>
    private List<AxisLoc> workpieceAxesTemp;
    /// <summary>
    /// Backs CommonV500: one entry holding the chosen angle variable's name and value.
    /// </summary>
    private List<AxisLoc> commonAxisLocs;
    private int axisNum;
    private bool isMetric;
    private ImageSource measureStyleImage;
    private ImageSource handleWheelGif;
    private ObservableCollection<string> measureStyleItems;
    private ObservableCollection<string> cornerStyleItems;
    private ObservableCollection<string> coordinatePositionItems;
    private ObservableCollection<string> anglePositionItems;
    private int measureStyleSelectedIndex;
    private int cornerStyleSelectedIndex;
    private int coordinatePositionSelectedIndex;
    private int varNoSelectedIndex;
    private string toolDiameter;
    /// <summary>
    /// MeasurePointIndex follows checkSettingPointNum and goes back to 0 once the last point is
    /// taken; MeasurePointAmount is the point count of the current style.
    /// </summary>
    private int measurePointIndex;
    private int measurePointAmount;
    private bool cornerStyleVisibility;
    private bool anglePositionVisibility;
    private bool workCoordinateVisibility;
    private ObservableCollection<ProgressItemData> progressItems;
    /// <summary>
    /// Point count chosen per style in MeasureStyleOnPickerSelectedIndexChangedExecute, from 2 to
    /// 5; every reset rebuilds ProgressItems with it.
    /// </summary>
    private int progressItemsAmount;
    /// <summary>
    /// True once the last point is taken; the position loop then ignores Input and Clear until a
    /// reset or a confirmed write sets it back to false.
    /// </summary>
    private bool isMeasureFinished;
    private string toolDiameterTitle;
    private string strHintMessage;
    /// <summary>
    /// The dialog view on show and its visibility; MessageBox_CloseMessage clears both together.
    /// </summary>
    private ContentView messageBox;
    private bool messageBoxShow;
    #region XYZ座標 對話方塊 按鈕點擊事件

    /// <summary>
    /// The property builds a new Command on every read, as do the other command properties here.
    /// </summary>
    public ICommand ButtonClickCommand => new Command<CustomButton>(ButtonClickExecute);

    /// <summary>
    /// Opens a MessageBox built with false that shows one progress button's stored point, only
    /// while that button's AnimationIsEnable is false. The rows shown follow the button's
    /// MeasureStyle, and AxisValue must hold at least three values.
    /// </summary>
    public void ButtonClickExecute(CustomButton sender)
    {
        if (sender.AnimationIsEnable == false)
        {
            var messageBox = new MessageBox(false);
            messageBox.XYZAxisShowHide(sender.MeasureStyle);
            messageBox.XAxisValue = sender.AxisValue[0].ToString();
            messageBox.YAxisValue = sender.AxisValue[1].ToString();
            messageBox.ZAxisValue = sender.AxisValue[2].ToString();
            messageBox.PointName = sender.PointTitle;
            messageBox.CloseMessage += MessageBox_CloseMessage;
            MessageBox = messageBox;
            MessageBoxShow = true;
        }
    }

    /// <summary>
    /// Close handler for both kinds of dialog; setting MessageBox to null drops the view.
    /// </summary>
    private void MessageBox_CloseMessage()
    {
        MessageBox = null;
        MessageBoxShow = false;
    }

    #endregion

    #region 刀具直徑


    public ICommand EntryTextUnfocusedCommand => new Command<ElementEventObject>(EntryTextUnfocusedExecute);

    /// <summary>
    /// On leaving the diameter field the text is replaced by the controller's value, so text not
    /// committed through EntryTextCompletedCommand is discarded. A reply that doesn't parse as a
    /// number leaves the field as it was.
    /// </summary>
    private void EntryTextUnfocusedExecute(ElementEventObject obj)
    {
        _ = Task.Run(async () =>
        {
            var response = await _webApi.GetToolDiameter();
            if (double.TryParse(response.Values, out var dValue))
            {
                ToolDiameter = IsMetric ? dValue.ToString("#0.000") : dValue.ToString("#0.0000");
            }
        });
    }

    public ICommand EntryTextCompletedCommand => new Command<ElementEventObject>(EntryTextCompletedExecute);

    /// <summary>
    /// Accepts a value from 0 up to but not including 1000, parsed with the current culture, and
    /// sends the entry's own text rather than a reformatted number. Example: "6" is sent as "6"
    /// and, on State 0, shown as "6.000" when metric or "6.0000" otherwise. Text outside that range
    /// restores the controller's value and shows the failure toast; a failed write shows the
    /// failure toast and leaves the field as typed.
    /// </summary>
    private void EntryTextCompletedExecute(ElementEventObject obj)
    {
        var customEntry = obj.Sender as CustomEntry;
        _ = Task.Run(async () =>
        {
            if (double.TryParse(customEntry.Text, out var dText) && dText >= 0 && dText < 1000.0)
            {
                var responseSetDiameter = await _webApi.SetToolDiameter(customEntry.Text);
                if (responseSetDiameter.State == 0)
                {
                    ToolDiameter = IsMetric ? dText.ToString("#0.000") : dText.ToString("#0.0000");
                    ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Success, Resources.Localization.language.Success);
                }
                else
                {
                    ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Error, Resources.Localization.language.Fail);
                }
            }
            else
            {
                var responseGetDiameter = await _webApi.GetToolDiameter();
                if (double.TryParse(responseGetDiameter.Values, out var dValue))
                {
                    ToolDiameter = IsMetric ? dValue.ToString("#0.000") : dValue.ToString("#0.0000");
                }
                ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Error, Resources.Localization.language.Fail);
            }
        });
    }

    #endregion

    #region 測量方式改變


    public ICommand MeasureStyleOnPickerSelectedIndexChangedCommand => new Command<ElementEventObject>(MeasureStyleOnPickerSelectedIndexChangedExecute);

    public ICommand PickerIconSelectedIndexChanged => new Command<ElementEventObject>(PickerIconSelectedIndexChangedExecute);

    /// <summary>
    /// Writes the choice of one of three pickers to the controller on a worker thread, telling them
    /// apart by ClassId; any other ClassId does nothing.
    /// </summary>
    private void PickerIconSelectedIndexChangedExecute(ElementEventObject obj)
    {
        _ = Task.Run(async () =>
        {
            var picker = obj.Sender as CustomPicker2;
            // 使用 Element.ClassId 來區分不同的 Picker 來源
            if (picker.ClassId == "MeasureStylePickerIcon")
            {
                // The controller numbers styles from 1, so picker index 0 is sent as "1".
                await _webApi.SetMesureStyle((MeasureStyleSelectedIndex + 1).ToString());
            }
            else if (picker.ClassId == "CoordinatePositionPickerIcon")
            {
                // The coordinate system is written by name, and its offsets are then read back by
                // number, index + 1.
                await _webApi.SetWorkpieceCoordinate(CoordinatePositionItems[CoordinatePositionSelectedIndex]);
                workCoordNo = CoordinatePositionItems[CoordinatePositionSelectedIndex];
                var response = await _webApi.GetCoordOffset(CoordinatePositionSelectedIndex + 1);
                UpdateAxisLocation(response.Values, WorkpieceAxes);
                // WorkpieceAxes is updated from the reply before this is queued, so the snapshot
                // taken on the main thread already holds the new offsets.
                Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
                {
                    this.workpieceAxesTemp = CommonExtensions.DeepCloneViaJson<List<AxisLoc>>(this.WorkpieceAxes);  // 更新WorkpieceAxes暫存
                });                
            }
            else if (picker.ClassId == "AnglePositionPickerIcon")
            {
                // Index 0 maps to #500. The check limits writes to the 32 entries #500 to #531, so
                // an index of -1, which gives 499, writes nothing.
                int intVarNo = VarNoSelectedIndex + 500;
                if (intVarNo >= 500 && intVarNo <= 531)
                {
                    this.varNo = intVarNo.ToString();
                    await _webApi.SetAngleMacro(this.varNo);
                    // The value read back fills only CommonV500's single entry; a failed read
                    // leaves it unchanged.
                    var responseCommonV500 = await _webApi.GetCommonV500(intVarNo);
                    if (responseCommonV500.State == 0)
                    {
                        UpdateAxisLocation(responseCommonV500.Values, CommonV500);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Sets the diagram, field visibility and point count for the chosen style, then rebuilds the
    /// points. Each run starts from corner and angle fields hidden and the coordinate field shown;
    /// X_Angle is the only style that hides the coordinate field. The argument is not read, and
    /// Start passes null.
    /// </summary>
    private void MeasureStyleOnPickerSelectedIndexChangedExecute(ElementEventObject obj)
    {
        System.Enum.TryParse(this.MeasureStyleSelectedIndex.ToString(), out selectedMeasureMode);
        CornerStyleVisibility = false;
        AnglePositionVisibility = false;
        WorkCoordinateVisibility = true;

        switch (selectedMeasureMode)
        {
            case MeasureStyle.X_Center:
                MeasureStyleImage = imageSourceX_Center;
                ProgressItemsAmount = 2;
                break;
            case MeasureStyle.Y_Center:
                MeasureStyleImage = imageSourceY_Center;
                ProgressItemsAmount = 2;
                break;
            case MeasureStyle.XY_CircleCenter:
                MeasureStyleImage = imageSourceXY_CircleCenter;
                ProgressItemsAmount = 3;
                break;
            case MeasureStyle.X_Angle:
                AnglePositionVisibility = true;
                WorkCoordinateVisibility = false;
                MeasureStyleImage = imageSourceX_Angle;
                ProgressItemsAmount = 2;
                break;
            case MeasureStyle.XY_Center_XAngle:
                AnglePositionVisibility = true;
                MeasureStyleImage = imageSourceXY_Center_XAngle;
                ProgressItemsAmount = 5;
                break;
            case MeasureStyle.XY_Center:
                MeasureStyleImage = imageSourceXY_Center;
                ProgressItemsAmount = 4;
                break;
            case MeasureStyle.Corner_Outside:
            case MeasureStyle.Corner_Inside:
                // Corner styles always start at BottomLeftCorner. MeasureCornerFilter also selects
                // that corner and rebuilds the points with the previous ProgressItemsAmount; the
                // rebuild after the switch then uses the new count.
                MeasureStyleImage = MeasureCornerFilter(selectedMeasureMode, CornerStyle.BottomLeftCorner);
                ProgressItemsAmount = 2;
                break;
            case MeasureStyle.Corner_XAngle:
            case MeasureStyle.RECTCorner_XAngle:
                AnglePositionVisibility = true;
                MeasureStyleImage = MeasureCornerFilter(selectedMeasureMode, CornerStyle.BottomLeftCorner);
                ProgressItemsAmount = 3;
                break;
            // An index with no matching style, such as -1 when the controller's reply didn't
            // parse, clears the diagram and keeps the previous point count for the rebuild.
            default:
                MeasureStyleImage = null;
                break;
        }
        IniMeasureProgressPoint(ProgressItemsAmount);
    }
    #endregion

    #region 外角/內角
    public ICommand CornerStyleOnPickerSelectedIndexChangedCommand => new Command<ElementEventObject>(CornerStyleOnPickerSelectedIndexChangedExecute);

    /// <summary>
    /// Only corner styles show the corner field. For other styles the corner choice is stored but
    /// the diagram and points stay; for corner styles MeasureCornerFilter swaps the diagram and
    /// clears the points taken so far.
    /// </summary>
    private void CornerStyleOnPickerSelectedIndexChangedExecute(ElementEventObject obj)
    {
        System.Enum.TryParse(this.CornerStyleSelectedIndex.ToString(), out selectedCornerMode);
        System.Enum.TryParse(this.MeasureStyleSelectedIndex.ToString(), out selectedMeasureMode);
        if (CornerStyleVisibility)
        {
            MeasureStyleImage = MeasureCornerFilter(selectedMeasureMode, selectedCornerMode);
        }
    }

    public ICommand TestCommand => new Command<ElementEventObject>(TestExecute);

    /// <summary>
    /// Same effect as a short handle press: the next position poll takes a point, unless measuring
    /// is finished.
    /// </summary>
    private void TestExecute(ElementEventObject obj)
    {
        handleStatus = HandleStatus.Input;
    }

    /// <summary>
    /// Returns the diagram for a corner style and corner. As side effects it selects that corner in
    /// the picker, shows the corner field, shows the angle field for the two angle styles and
    /// rebuilds the points. (int)cornerStyle indexes a four-image array, so it must be 0 to 3.
    /// </summary>
    private ImageSource MeasureCornerFilter(MeasureStyle measureStyle, CornerStyle cornerStyle)
    {
        this.CornerStyleSelectedIndex = (int)cornerStyle;
        AnglePositionVisibility = false;
        CornerStyleVisibility = true;
        IniMeasureProgressPoint(ProgressItemsAmount);
        ImageSource[] imageSources;
        switch (measureStyle)
        {
            case MeasureStyle.Corner_Outside:
                imageSources = imageSourcesCorner_Outside;
                break;
            case MeasureStyle.Corner_Inside:
                imageSources = imageSourcesCorner_Inside;
                break;
            case MeasureStyle.Corner_XAngle:
                AnglePositionVisibility = true;
                imageSources = imageSourcesCorner_XAngle;
                break;
            case MeasureStyle.RECTCorner_XAngle:
                AnglePositionVisibility = true;
                imageSources = imageSourcesRECTCorner_XAngle;
                break;
            // Any other style gets the RECTCorner_XAngle images.
            default:
                imageSources = imageSourcesRECTCorner_XAngle;
                break;
        }
        return imageSources[(int)cornerStyle];
    }
    #endregion

    /// <summary>
    /// Starts a fresh measurement of number points: a new zeroed 5 × 3 array, no rows taken, and a
    /// new ProgressItems list whose first button is enabled and animated while the others are gray.
    /// number must not exceed 5, the row count of MeasurePoints. SetMeasurePoints replaces an
    /// item's Values once its point is taken.
    /// </summary>
    private void IniMeasureProgressPoint(int number)
    {
        this.MeasurePoints = new double[5, 3];
        this.checkSettingPointNum = -1;
        this.MeasurePointIndex = 0;
        this.MeasurePointAmount = number;
        this.ProgressItems = new ObservableCollection<ProgressItemData>();
        for (int i = 0; i < number; i++)
        {
            if (i == 0)
            {
                this.ProgressItems.Add(new ProgressItemData()
                {
                    Title = $"P{i + 1}",
                    Name = $"P{i + 1}",
                    IsEnable = true,
                    Index = i,
                    PlayAnimation = true,
                    Values = new double[] { 600.1, 300.2, 400.3 },
                    MeasureStyle = this.selectedMeasureMode
                });
            }
            else
            {
                this.ProgressItems.Add(new ProgressItemData()
                {
                    Title = $"P{i + 1}",
                    Name = $"P{i + 1}",
                    Color = Microsoft.Maui.Graphics.Colors.Gray,
                    Index = i,
                    Values = new double[] { 600.1 + i * 100, 300.2 + i * 200, 400.3 + i * 300 },
                    MeasureStyle = this.selectedMeasureMode
                });
            }
        }
    }

    #region 工量具坐標慪作值

    #region 量測座標系點資訊

    #endregion

    #region 目的值變數

    /// <summary>
    /// Returns size new, empty AxisLoc entries for UpdateAxisLocation to fill by position; size 0
    /// gives an empty list.
    /// </summary>
    private List<AxisLoc> InitialList(int size)
    {
        return Enumerable.Range(1, size).Select(i => new AxisLoc()).ToList();
    }

    /// <summary>
    /// The setter compares references, so only a new array raises a change. The cell writes in
    /// SetMeasurePoints raise none, and taken values reach the view through ProgressItems instead.
    /// </summary>
    public double[,] MeasurePoints
    {
        get => this.measurePoints;
        set
        {
            if (Equals(this.measurePoints, value))
                return;
            this.measurePoints = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// UpdateAxisLocation edits this list's items in place, so new positions don't pass through
    /// this setter.
    /// </summary>
    public List<AxisLoc> MachineAxes
    {
        get => this.axisLocs;
        set
        {
            if (Equals(this.axisLocs, value))
                return;
            this.axisLocs = value;
            OnPropertyChanged();

        }
    }
    public List<AxisLoc> WorkpieceAxes
    {
        get => this.workAxisLocs;
        set
        {
            if (Equals(this.workAxisLocs, value))
                return;
            this.workAxisLocs = value;
            OnPropertyChanged();
        }
    }

    public List<AxisLoc> CommonV500
    {
        get => this.commonAxisLocs;
        set
        {
            if (Equals(this.commonAxisLocs, value))
                return;
            this.commonAxisLocs = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The constructor sets 5; Start replaces it with the controller's count, or 3 if that read
    /// fails.
    /// </summary>
    public int AxisNum
    {
        get => this.axisNum;
        set
        {
            if (axisNum == value) return;
            this.axisNum = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Launches both polling loops first, then reads the controller's state in order: unit and axis
    /// count (first call only), tool diameter, measure style, angle variable and its value, and
    /// coordinate system and its offsets. A read that fails leaves its field as it was. As an async
    /// void method it can't be awaited, and its exceptions don't reach the caller. Each call
    /// replaces both token sources, so Stop cancels only the loops of the latest Start.
    /// </summary>
    public async void Start()
    {
        #region get machine axes and detect


        //------------------------ CancellationTokenSource action, monitoring other background actions -----------------------
        this.positionTokenSource = new CancellationTokenSource();
        // The token given here only prevents a start that hasn't begun; a running loop watches the
        // source it is handed.
        _ = Task.Factory.StartNew(() => GetMachinePosAndDetectMeasured2(this.positionTokenSource),
            this.positionTokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
        this.handleTokenSource = new CancellationTokenSource();
        _ = Task.Factory.StartNew(() => GetIsHandleOn2(this.handleTokenSource),
            this.handleTokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
        #endregion
        #region ini setting

        if (IniFlag)
        {
            //get machine ini setting
            var responseCalibrationUnit = await _webApi.GetNcCalibrationUnit();
            // A unit value of 0 counts as metric; any other value gives four decimals to the tool
            // diameter.
            IsMetric = responseCalibrationUnit.Values == 0;
            var responseAxis = await _webApi.AxisNum();
            AxisNum = responseAxis.State == 0 ? responseAxis.Values : 3;
            // The lists are rebuilt with the controller's axis count, and the snapshot is taken
            // from the new, still empty, workpiece list until the offsets are read below.
            this.MachineAxes = InitialList(AxisNum);
            this.WorkpieceAxes = InitialList(AxisNum);
            this.workpieceAxesTemp = CommonExtensions.DeepCloneViaJson<List<AxisLoc>>(this.WorkpieceAxes);
            this.CommonV500 = InitialList(1);
            IniFlag = false;
        }
        #endregion

        #region 抓取值
        // 取得刀具直徑值
        var responseToolDiameter = await _webApi.GetToolDiameter();
        if (double.TryParse(responseToolDiameter.Values, out var dValue))
        {
            // For example 6 becomes "6.000" when metric and "6.0000" otherwise.
            ToolDiameter = IsMetric ? dValue.ToString("#0.000") : dValue.ToString("#0.0000");
        }

        // 取得量測方式值
        var responseMeasureStyle = await _webApi.GetMesureStyle();
        if (responseMeasureStyle.State == 0)
        {
            // A reply that isn't an integer leaves 0, so the index becomes -1, which the style
            // handler treats as no known style.
            int.TryParse(responseMeasureStyle.Values, out int measureStyle);
            this.MeasureStyleSelectedIndex = measureStyle - 1;
            // The style's points and diagram are set up here too: the picker reports no change
            // when the controller's style is the one it already shows.
            MeasureStyleOnPickerSelectedIndexChangedExecute(null);
        }

        // 取得角度巨集變數值
        var responseAngleMacro = await _webApi.GetAngleMacro();
        if (responseAngleMacro.State == 0 && int.TryParse(responseAngleMacro.Values, out int intVarNo))
        {
            this.varNo = intVarNo.ToString();
            // For example 503 gives index 3, the "#503" picker entry.
            this.VarNoSelectedIndex = intVarNo - 500;

            // 更新 VarNoSelectedIndex 對應的軸數值
            var responseCommonV500 = await _webApi.GetCommonV500(this.VarNoSelectedIndex + 500);
            if (responseCommonV500.State == 0)
            {
                UpdateAxisLocation(responseCommonV500.Values, CommonV500);
            }
        }

        // 取得當前所選坐標系
        var responseWorkpieceCoordinate = await _webApi.GetWorkpieceCoordinate();
        if (responseWorkpieceCoordinate.State == 0)
        {
            // The reply must match one of the CoordinatePositionItems strings exactly. Otherwise
            // IndexOf gives -1, the picker shows no selection and workCoordNo is null.
            this.CoordinatePositionSelectedIndex = CoordinatePositionItems.IndexOf(responseWorkpieceCoordinate.Values);
            workCoordNo = this.CoordinatePositionItems.ElementAtOrDefault(this.CoordinatePositionSelectedIndex);
            //更新WorkpieceAxes值
            var responseCoordOffset = await _webApi.GetCoordOffset(CoordinatePositionSelectedIndex + 1);
            if (responseCoordOffset.State == 0)
            {
                Console.WriteLine("取得工件座標三軸數值");
                UpdateAxisLocation(responseCoordOffset.Values, WorkpieceAxes);
                this.workpieceAxesTemp = CommonExtensions.DeepCloneViaJson<List<AxisLoc>>(this.WorkpieceAxes);  // 初始化WorkpieceAxes暫存
            }
        }
        #endregion
    }

    /// <summary>
    /// Asks both loops to end; each one leaves at its next check, once its current request and
    /// delay finish. Before any Start both sources are null and the calls are skipped.
    /// </summary>
    public void Stop()
    {
        this.positionTokenSource?.Cancel(true);
        this.handleTokenSource?.Cancel(true);
    }

    /// <summary>
    /// Same loop as GetMachinePosAndDetectMeasured2, but run through its own Task.Run, polling
    /// every second and stopping only through cts.
    /// </summary>
    private void GetMachinePosAndDetectMeasured(CancellationTokenSource cts)
    {
        _ = Task.Run(async () =>
        {
            while (!cts.IsCancellationRequested)
            {
                var response = _webApi.GetCalibrationMachLoc().Result;
                if (response.State == 0)
                {
                    UpdateAxisLocation(response.Values, this.MachineAxes);
                    if (IsMeasureFinished == false)
                    {
                        if (handleStatus == HandleStatus.Input)
                        {
                            handleStatus = HandleStatus.None;
                            SetMeasurePoints(this.MachineAxes);

                        }
                        else if (handleStatus == HandleStatus.Clear)
                        {
                            handleStatus = HandleStatus.None;
                            IniMeasureProgressPoint(ProgressItemsAmount);
                            ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Success, Resources.Localization.language.ClearPoints);
                        }
                    }
                }
                await Task.Delay(1000);
            }
        });
    }

    /// <summary>
    /// Every 500 ms plus request time it reads the machine position into MachineAxes and, unless
    /// measuring is finished, acts on handleStatus. Input takes the position just read as the next
    /// point; Clear rebuilds the points with the current count and shows a toast. handleStatus goes
    /// back to None before acting, so each press is handled once. A failed read skips the status
    /// check for that round and leaves the status pending.
    /// </summary>
    private async Task GetMachinePosAndDetectMeasured2(CancellationTokenSource tokenSource)
    {
        var cancellationToken = tokenSource.Token;
        // A source already cancelled ends the task before the first request.
        cancellationToken.ThrowIfCancellationRequested();
        //---------------------CancellationToken action------------------
        while (!cancellationToken.IsCancellationRequested)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }
            var response = _webApi.GetCalibrationMachLoc().Result;
            Console.WriteLine("XY------------GetMachinePosAndDetectMeasured2");
            if (response.State == 0)
            {
                UpdateAxisLocation(response.Values, this.MachineAxes);
                if (IsMeasureFinished == false)
                {
                    if (handleStatus == HandleStatus.Input)
                    {
                        handleStatus = HandleStatus.None;
                        SetMeasurePoints(this.MachineAxes);

                    }
                    else if (handleStatus == HandleStatus.Clear)
                    {
                        handleStatus = HandleStatus.None;
                        IniMeasureProgressPoint(ProgressItemsAmount);
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Success, Resources.Localization.language.ClearPoints);
                    }
                }
            }
            await Task.Delay(500);
        }
    }

    /// <summary>
    /// Same press counting as GetIsHandleOn2, but it polls every 500 ms and uses 6 polls as the
    /// threshold for the hint, the long beep and Clear.
    /// </summary>
    private void GetIsHandleOn(CancellationTokenSource cts)
    {
        _ = Task.Run(async () =>
        {
            while (!cts.IsCancellationRequested)
            {
                Console.WriteLine("----XY----GetIsHandleOn-------");
                var response = _webApi.GetXbitOn(543).Result;
                if (response.State == 0 && response.Values)
                {
                    // 若值變更為開啟 (0 -> 1)，則計數變數count_timer +1

                    count_timer++;
                    if (count_timer >= 1 && count_timer < 6)
                    {
                        HintMessage = Resources.Localization.language.OneSecondInput;
                    }
                    else if (count_timer >= 6)
                    {
                        HintMessage = Resources.Localization.language.ThreeSecondClear;
                    }

                    if (count_timer == 1)
                    {
                        await _webApi.SetBeepOn(true);
                        await Task.Delay(200);
                        await _webApi.SetBeepOn(false);
                    }

                    if (count_timer == 6)
                    {
                        await _webApi.SetBeepOn(true);
                        await Task.Delay(1000);
                        await _webApi.SetBeepOn(false);
                    }
                }
                else
                {
                    //若值變更為關閉 (1 -> 0)，則判斷計數變數count_timer與6的大小，大於等於6為刪除資料動作，小於6為新增資料動作。
                    // ※ 若有兩個以上的動作，請自行把if區隔開外，其餘不變變數計數邏輯。
                    if (count_timer >= 1 && count_timer < 6)
                    {
                        handleStatus = HandleStatus.Input;
                    }
                    else if (count_timer >= 6)
                    {
                        handleStatus = HandleStatus.Clear;

                    }
                    count_timer = 0;
                    HintMessage = string.Empty;
                }

                await Task.Delay(500);
            }
        });
    }

    /// <summary>
    /// Times how long input bit 543 stays on, in polls of about 250 ms plus request time, and
    /// decides on release. Worked: on for 4 polls (about 1 s) and then off gives Input; on for 12
    /// polls (about 3 s) gives a long beep at the twelfth and Clear on release. The hint changes to
    /// the clear text from the eighth poll, while the action changes at 12.
    /// </summary>
    private async Task GetIsHandleOn2(CancellationTokenSource tokenSource)
    {
        var cancellationToken = tokenSource.Token;
        cancellationToken.ThrowIfCancellationRequested();
        //---------------------CancellationToken action------------------
        while (!cancellationToken.IsCancellationRequested)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }
            Console.WriteLine("----XY----GetIsHandleOn-------");
            // A read that fails (State not 0) goes to the release branch, the same as reading the
            // bit off.
            var response = _webApi.GetXbitOn(543).Result;
            if (response.State == 0 && response.Values)
            {
                // 若值變更為開啟 (0 -> 1)，則計數變數count_timer +1

                count_timer++;
                if (count_timer >= 1 && count_timer < 8)
                {
                    HintMessage = Resources.Localization.language.OneSecondInput;
                }
                else if (count_timer >= 8)
                {
                    HintMessage = Resources.Localization.language.ThreeSecondClear;
                }

                // Short beep on the first poll of a press, long beep when the count reaches 12,
                // the Clear threshold.
                if (count_timer == 1)
                {
                    await _webApi.SetBeepOn(true);
                    await Task.Delay(200);
                    await _webApi.SetBeepOn(false);
                }

                if (count_timer == 12)
                {
                    await _webApi.SetBeepOn(true);
                    await Task.Delay(1000);
                    await _webApi.SetBeepOn(false);
                }
            }
            else
            {
                //  若值變更為關閉 (1 -> 0)，則判斷計數變數count_timer與12的大小，大於等於12為刪除資料動作，小於12為新增資料動作。
                //  ※ 若有兩個以上的動作，請自行把if區隔開外，其餘不變變數計數邏輯。
                if (count_timer >= 1 && count_timer < 12)
                {
                    handleStatus = HandleStatus.Input;
                }
                else if (count_timer >= 12)
                {
                    handleStatus = HandleStatus.Clear;

                }
                // While the bit stays off, count_timer is already 0, nothing is set and only the
                // hint is emptied again.
                count_timer = 0;
                HintMessage = string.Empty;
            }

            await Task.Delay(250);
        }
    }


    /// <summary>
    /// Blocking read-back of the chosen angle variable, called from the confirm task rather than
    /// the UI thread.
    /// </summary>
    private void UpdateCommonVariableValue()
    {
        var responseCommonV500 = _webApi.GetCommonV500(VarNoSelectedIndex + 500).Result;
        if (responseCommonV500.State == 0)
        {
            UpdateAxisLocation(responseCommonV500.Values, CommonV500);
        }
    }

    /// <summary>
    /// Blocking read-back of the chosen coordinate system's offsets, by number index + 1, called
    /// from the confirm task.
    /// </summary>
    private void UpdateCoordinateValue()
    {
        var responseCoordOffset = _webApi.GetCoordOffset(CoordinatePositionSelectedIndex + 1).Result;
        if (responseCoordOffset.State == 0)
        {
            UpdateAxisLocation(responseCoordOffset.Values, WorkpieceAxes);
        }
    }
    /// <summary>
    /// Copies dictionary entries into the list by position: the n-th entry's key becomes item n's
    /// AxisName and its value item n's AxisValue. Extra entries are ignored and extra items keep
    /// their values. For example, three entries into the one-item CommonV500 set item 0 from the
    /// first entry only. The order is the order in which the dictionary enumerates.
    /// </summary>
    private void UpdateAxisLocation(Dictionary<string, string> values, List<AxisLoc> models)
    {
        var transformedItems = values.Select(
                (value, index) => new { value, index }
            );

        foreach (var item in transformedItems)
        {
            if (models.Count > item.index)
            {
                models[item.index].AxisName = item.value.Key;
                models[item.index].AxisValue = item.value.Value;
            }
        }
    }

    #endregion

    #endregion

    #region 量測參數清除按鈕

    /// <summary>
    /// Clears the finished flag and rebuilds the points for the current style. A status left
    /// pending by a press made while finished is then acted on by the next poll.
    /// </summary>
    private void resetButton_Clicked(object sender, EventArgs e)
    {
        IsMeasureFinished = false;
        IniMeasureProgressPoint(ProgressItemsAmount);
    }

    public ICommand ResetCommand => new Command(() => resetButton_Clicked(this, EventArgs.Empty));
    #endregion

    #region 顯示量測結果

    public ICommand CalculateOffsetCommand => new Command<ElementEventObject>(CalculateOffsetExecute);

    /// <summary>
    /// Computes ResultX, ResultY and ResultAngle from MeasurePoints for the current style and
    /// corner, then opens a yes/no dialog; nothing is written until ConfirmClicked. Rows not yet
    /// taken are still zero and are used as zero. Coordinates are rounded to 3 decimals, and angles
    /// are formatted to 4 with the current culture.
    /// </summary>
    private void CalculateOffsetExecute(ElementEventObject obj)
    {
        switch (this.selectedMeasureMode)
        {
            // X and Y are each the midpoint of P1 and P2, (P2 − P1) / 2 + P1, before
            // valueSubtraction with the workpiece axis value and the tool diameter. For example
            // P1.x 10 and P2.x 30 give 20.
            case MeasureStyle.X_Center:
                ResultAngle = "0";
                ResultX = Math.Round(((this.MeasurePoints[1, 0] - this.MeasurePoints[0, 0]) / 2 + this.MeasurePoints[0, 0]).valueSubtraction(WorkpieceAxes[0].AxisValue).valueSubtraction(ToolDiameter), 3);
                ResultY = Math.Round(((this.MeasurePoints[1, 1] - this.MeasurePoints[0, 1]) / 2 + this.MeasurePoints[0, 1]).valueSubtraction(WorkpieceAxes[1].AxisValue).valueSubtraction(ToolDiameter), 3);
                break;
            // Same formula as X_Center.
            case MeasureStyle.Y_Center:
                ResultAngle = "0";
                ResultX = Math.Round(((this.MeasurePoints[1, 0] - this.MeasurePoints[0, 0]) / 2 + this.MeasurePoints[0, 0]).valueSubtraction(WorkpieceAxes[0].AxisValue).valueSubtraction(ToolDiameter), 3);
                ResultY = Math.Round(((this.MeasurePoints[1, 1] - this.MeasurePoints[0, 1]) / 2 + this.MeasurePoints[0, 1]).valueSubtraction(WorkpieceAxes[1].AxisValue).valueSubtraction(ToolDiameter), 3);
                break;
            // xChangeValue1 is half the absolute value of the chain P2.x valueSubtraction P1.x
            // valueAddition P4.x valueSubtraction P3.x; yChangeValue1 chains P4.y, P3.y, P2.y and
            // P1.y the same way. The result starts from P1 and applies the change value once with
            // valueAddition and twice with valueSubtraction. Unlike X_Center, no workpiece axis
            // value enters here.
            case MeasureStyle.XY_Center:
                ResultAngle = "0";
                var xChangeValue1 = Math.Abs((this.MeasurePoints[1, 0].valueSubtraction(this.MeasurePoints[0, 0]).valueAddition(this.MeasurePoints[3, 0]).valueSubtraction(this.MeasurePoints[2, 0])) / 2);
                var yChangeValue1 = Math.Abs((this.MeasurePoints[3, 1].valueSubtraction(this.MeasurePoints[2, 1]).valueAddition(this.MeasurePoints[1, 1]).valueSubtraction(this.MeasurePoints[0, 1])) / 2);
                ResultX = Math.Round(this.MeasurePoints[0, 0].valueAddition(xChangeValue1).valueSubtraction(xChangeValue1 * 2).valueSubtraction(ToolDiameter), 3);
                ResultY = Math.Round(this.MeasurePoints[0, 1].valueAddition(yChangeValue1).valueSubtraction(yChangeValue1 * 2).valueSubtraction(ToolDiameter), 3);
                break;
            // GetCenter gives the centre of the circle through P1, P2 and P3; points on one line
            // give NaN from GetCenter.
            case MeasureStyle.XY_CircleCenter:
                ResultAngle = "0";
                ResultX = Math.Round(GetCenter(MeasurePoints[0, 0], MeasurePoints[0, 1], MeasurePoints[1, 0], MeasurePoints[1, 1], MeasurePoints[2, 0], MeasurePoints[2, 1], (int)selectedMeasureMode, 0).valueSubtraction(ToolDiameter).valueSubtraction(WorkpieceAxes[0].AxisValue), 3);
                ResultY = Math.Round(GetCenter(MeasurePoints[0, 0], MeasurePoints[0, 1], MeasurePoints[1, 0], MeasurePoints[1, 1], MeasurePoints[2, 0], MeasurePoints[2, 1], (int)selectedMeasureMode, 1).valueSubtraction(ToolDiameter).valueSubtraction(WorkpieceAxes[1].AxisValue), 3);
                break;
            // Each corner takes X from one point and Y from one point, and applies the tool
            // diameter with valueAddition or valueSubtraction depending on the corner. BottomLeft,
            // for example, uses P2 for both with valueSubtraction.
            case MeasureStyle.Corner_Outside:
                ResultAngle = "0";
                if (selectedCornerMode == CornerStyle.BottomLeftCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[1, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[1, 1].valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.BottomRightCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[0, 0].valueAddition(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopLeftCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[1, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueAddition(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopRightCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[0, 0].valueAddition(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[1, 1].valueAddition(ToolDiameter), 3);
                }
                break;
            // Same pattern as Corner_Outside, with the points and helpers swapped per corner;
            // BottomLeft, for example, takes P1's X and Y with valueAddition.
            case MeasureStyle.Corner_Inside:
                ResultAngle = "0";
                if (selectedCornerMode == CornerStyle.BottomLeftCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[0, 0].valueAddition(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueAddition(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.BottomRightCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[1, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueAddition(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopLeftCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[0, 0].valueAddition(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[1, 1].valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopRightCorner)
                {
                    ResultX = Math.Round(this.MeasurePoints[1, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[1, 1].valueSubtraction(ToolDiameter), 3);
                }
                break;
            // The angle is the slope of the P1–P2 line in degrees, atan(dy / dx) · 180 / π, with
            // 180 added for BottomRight and TopLeft. Worked: P1 (0,0) and P2 (100,1) give
            // atan(0.01) = 0.5729°, shown as "0.5729" for BottomLeft and "180.5729" for
            // BottomRight. Equal X in P1 and P2 divides by zero: ±Infinity gives ±90°, and two
            // identical points give NaN.
            case MeasureStyle.Corner_XAngle:
                if (selectedCornerMode == CornerStyle.BottomLeftCorner)
                {
                    ResultAngle = (Math.Atan((this.MeasurePoints[1, 1] - this.MeasurePoints[0, 1]) / (this.MeasurePoints[1, 0] - this.MeasurePoints[0, 0])) / Math.PI * 180).ToString("#0.0000");
                    ResultX = Math.Round(this.MeasurePoints[2, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.BottomRightCorner)
                {
                    ResultAngle = (Math.Atan((this.MeasurePoints[0, 1] - this.MeasurePoints[1, 1]) / (this.MeasurePoints[0, 0] - this.MeasurePoints[1, 0])) / Math.PI * 180 + 180).ToString("#0.0000");
                    ResultX = Math.Round(this.MeasurePoints[0, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopLeftCorner)
                {
                    ResultAngle = (Math.Atan((this.MeasurePoints[0, 1] - this.MeasurePoints[1, 1]) / (this.MeasurePoints[0, 0] - this.MeasurePoints[1, 0])) / Math.PI * 180 + 180).ToString("#0.0000");
                    ResultX = Math.Round(this.MeasurePoints[2, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[0, 1].valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopRightCorner)
                {
                    ResultAngle = (Math.Atan((this.MeasurePoints[0, 1] - this.MeasurePoints[1, 1]) / (this.MeasurePoints[0, 0] - this.MeasurePoints[1, 0])) / Math.PI * 180).ToString("#0.0000");
                    ResultX = Math.Round(this.MeasurePoints[0, 0].valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round(this.MeasurePoints[2, 1].valueSubtraction(ToolDiameter), 3);
                }
                break;
            // The angle uses the absolute slope of P1–P2, so it lies from 0° to 90° with no corner
            // offset. X and Y are P3 moved by the P1–P2 difference: P2 + P3 − P1 for BottomLeft
            // and TopLeft, P1 + P3 − P2 for BottomRight and TopRight. Worked: P1 (0,0), P2 (10,2)
            // and P3 (5,5) for BottomLeft give X 15 and Y 7 before the tool diameter, and an angle
            // of atan(0.2) = 11.3099°.
            case MeasureStyle.RECTCorner_XAngle:
                if (selectedCornerMode == CornerStyle.BottomLeftCorner)
                {
                    ResultAngle = (Math.Atan(Math.Abs((this.MeasurePoints[1, 1] - this.MeasurePoints[0, 1]) / (this.MeasurePoints[1, 0] - this.MeasurePoints[0, 0]))) / Math.PI * 180).ToString("#0.0000");
                    ResultX = Math.Round((this.MeasurePoints[1, 0] + this.MeasurePoints[2, 0] - this.MeasurePoints[0, 0]).valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round((this.MeasurePoints[1, 1] + this.MeasurePoints[2, 1] - this.MeasurePoints[0, 1]).valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.BottomRightCorner)
                {
                    ResultAngle = (Math.Atan(Math.Abs((this.MeasurePoints[0, 1] - this.MeasurePoints[1, 1]) / (this.MeasurePoints[0, 0] - this.MeasurePoints[1, 0]))) / Math.PI * 180).ToString("#0.0000");
                    ResultX = Math.Round((this.MeasurePoints[0, 0] + this.MeasurePoints[2, 0] - this.MeasurePoints[1, 0]).valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round((this.MeasurePoints[0, 1] + this.MeasurePoints[2, 1] - this.MeasurePoints[1, 1]).valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopLeftCorner)
                {
                    ResultAngle = (Math.Atan(Math.Abs((this.MeasurePoints[0, 1] - this.MeasurePoints[1, 1]) / (this.MeasurePoints[0, 0] - this.MeasurePoints[1, 0]))) / Math.PI * 180).ToString("#0.0000");
                    ResultX = Math.Round((this.MeasurePoints[1, 0] + this.MeasurePoints[2, 0] - this.MeasurePoints[0, 0]).valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round((this.MeasurePoints[1, 1] + this.MeasurePoints[2, 1] - this.MeasurePoints[0, 1]).valueSubtraction(ToolDiameter), 3);
                }
                else if (selectedCornerMode == CornerStyle.TopRightCorner)
                {
                    ResultAngle = (Math.Atan(Math.Abs((this.MeasurePoints[1, 1] - this.MeasurePoints[0, 1]) / (this.MeasurePoints[1, 0] - this.MeasurePoints[0, 0]))) / Math.PI * 180).ToString("#0.0000");
                    ResultX = Math.Round((this.MeasurePoints[0, 0] + this.MeasurePoints[2, 0] - this.MeasurePoints[1, 0]).valueSubtraction(ToolDiameter), 3);
                    ResultY = Math.Round((this.MeasurePoints[0, 1] + this.MeasurePoints[2, 1] - this.MeasurePoints[1, 1]).valueSubtraction(ToolDiameter), 3);
                }

                break;
            // The angle comes from the P1–P2 slope with no offset, Y comes from P1 with the tool
            // diameter, and X is fixed at 0.
            case MeasureStyle.X_Angle:
                ResultAngle = (Math.Atan((this.MeasurePoints[1, 1] - this.MeasurePoints[0, 1]) / (this.MeasurePoints[1, 0] - this.MeasurePoints[0, 0])) / Math.PI * 180).ToString("#0.0000");
                ResultY = Math.Round(this.MeasurePoints[0, 1].valueSubtraction(ToolDiameter), 3);
                ResultX = 0;
                break;
            // The angle is the P1–P3 slope in degrees plus 90. The change values are built as in
            // XY_Center from P1 to P4, and the position starts from P5, the fifth row of
            // MeasurePoints.
            case MeasureStyle.XY_Center_XAngle:
                ResultAngle = (Math.Atan((this.MeasurePoints[0, 1] - this.MeasurePoints[2, 1]) / (this.MeasurePoints[0, 0] - this.MeasurePoints[2, 0])) / Math.PI * 180 + 90).ToString("#0.0000");
                var xChangeValue2 = Math.Abs((this.MeasurePoints[1, 0].valueSubtraction(this.MeasurePoints[0, 0]).valueAddition(this.MeasurePoints[3, 0]).valueSubtraction(this.MeasurePoints[2, 0])) / 2);
                var yChangeValue2 = Math.Abs((this.MeasurePoints[3, 1].valueSubtraction(this.MeasurePoints[2, 1]).valueAddition(this.MeasurePoints[1, 1]).valueSubtraction(this.MeasurePoints[0, 1])) / 2);
                ResultX = Math.Round(this.MeasurePoints[4, 0].valueSubtraction(xChangeValue2).valueAddition(xChangeValue2 * 2).valueSubtraction(ToolDiameter), 3);
                ResultY = Math.Round(this.MeasurePoints[4, 1].valueSubtraction(yChangeValue2).valueAddition(yChangeValue2 * 2).valueSubtraction(ToolDiameter), 3);
                break;

        }
        // 新增會話框
        var yesNoMessageBox = new MessageBox(true);
        var offsetStringValue = string.Empty;
        // The rows shown follow the measure style: the angle for the angle styles, X and/or Y
        // for the centre and corner styles. Which values get written is decided later from these
        // flags.
        yesNoMessageBox.XYZAxisShowHide(selectedMeasureMode);
        // The variable shown is recomputed from the picker index rather than taken from varNo.
        yesNoMessageBox.VarNo = (VarNoSelectedIndex + 500).ToString();
        yesNoMessageBox.AngleValue = ResultAngle;
        // The dialog text uses the current culture, while offsetStringValue below uses the
        // invariant culture, so the controller always receives '.' as the decimal point.
        yesNoMessageBox.XAxisValue = ResultX.ToString("#0.000");
        yesNoMessageBox.YAxisValue = ResultY.ToString("#0.000");
        // The work offset as the controller takes it: X,Y in axis order; an axis whose row is
        // not shown is left empty, which leaves that axis's offset as it is.
        offsetStringValue = string.Join(",",
            yesNoMessageBox.XAxisShow ? ResultX.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) : "",
            yesNoMessageBox.YAxisShow ? ResultY.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) : "");

        
        yesNoMessageBox.CloseMessage += MessageBox_CloseMessage;
        // The writes run on a worker thread in three cases. With all three rows shown, both the
        // angle and the offsets are written; with the angle row alone, only the angle; any other
        // mix writes only the offsets. Each write is read back into CommonV500 or WorkpieceAxes
        // whatever its result.
        yesNoMessageBox.ConfirmClicked += (sender, e) =>
        {
            _ = Task.Run(() =>
            {


                if (yesNoMessageBox.XAxisShow && yesNoMessageBox.YAxisShow && yesNoMessageBox.AngleShow)
                {
                    // ResultAngle was formatted with the current culture and is parsed back with
                    // it, so the text round-trips; a failed parse sends 0.
                    double.TryParse(ResultAngle, out var dAngle);
                    var responseSetAngle = _webApi.SetCommonV500(VarNoSelectedIndex + 500, dAngle).Result;
                    var responseSetCoord = _webApi.SetCoordOffset(CoordinatePositionSelectedIndex + 1, offsetStringValue).Result;
                    if (responseSetAngle.State == 0 && responseSetCoord.State == 0)
                    {
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Success, Resources.Localization.language.Success);
                    }
                    else
                    {
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Error, Resources.Localization.language.Fail);
                    }
                    UpdateCommonVariableValue();
                    UpdateCoordinateValue();
                }
                else if (yesNoMessageBox.XAxisShow == false && yesNoMessageBox.YAxisShow == false && yesNoMessageBox.AngleShow)
                {
                    double.TryParse(ResultAngle, out var dAngle);
                    var responseSetAngle = _webApi.SetCommonV500(VarNoSelectedIndex + 500, dAngle).Result;
                    if (responseSetAngle.State == 0)
                    {
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Success, Resources.Localization.language.Success);
                    }
                    else
                    {
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Error, Resources.Localization.language.Fail);
                    }

                    UpdateCommonVariableValue();
                }
                else
                {
                    // This branch also covers every mix not matched above, such as X and Y shown
                    // without the angle.
                    var responseSetCoord = _webApi.SetCoordOffset(CoordinatePositionSelectedIndex + 1, offsetStringValue).Result;
                    if (responseSetCoord.State == 0)
                    {
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Success, Resources.Localization.language.Success);
                    }
                    else
                    {
                        ShowToast.ShowToastAction.Invoke(DynamicToast.DynamicToastTypes.Error, Resources.Localization.language.Fail);
                    }

                    UpdateCoordinateValue();
                }
                // The snapshot is taken after the read-back, so later points are taken against
                // the offsets just written.
                workpieceAxesTemp = CommonExtensions.DeepCloneViaJson<List<AxisLoc>>(this.WorkpieceAxes);  // 按YES後更新WorkpieceAxes暫存
            });

            // Runs on the click itself, so the points are cleared before the worker's writes and
            // read-back finish.
            IsMeasureFinished = false;
            IniMeasureProgressPoint(ProgressItemsAmount);
        };

        MessageBox = yesNoMessageBox;
        MessageBoxShow = true;
    }

    

    #endregion

    /// <summary>
    /// The centre of the circle through three points: its X for axis 0, its Y for axis 1. Points
    /// on one line have no centre and give NaN.
    /// </summary>
    private static double GetCenter(double x1, double y1, double x2, double y2, double x3, double y3, int measureStyle, int axis)
    {
        // d is zero when the three points lie on one line. Worked: (4,1), (2,3) and (0,1) give d =
        // 16, s1 = 17, s2 = 13 and s3 = 1, so X = (34 + 0 − 2) / 16 = 2 and Y = (−34 + 52 − 2) /
        // 16 = 1, the centre (2,1).
        var d = 2 * (x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2));
        var s1 = x1 * x1 + y1 * y1;
        var s2 = x2 * x2 + y2 * y2;
        var s3 = x3 * x3 + y3 * y3;
        if (d == 0)
        {
            return double.NaN;
        }
        return axis == 0
            ? (s1 * (y2 - y3) + s2 * (y3 - y1) + s3 * (y1 - y2)) / d
            : (s1 * (x3 - x2) + s2 * (x1 - x3) + s3 * (x2 - x1)) / d;
    }

    #region 輸入完畢資料

    // 設定並新增完成後進到下一項測量點座標
    private void SetMeasurePoints(List<AxisLoc> models)
    {
        Console.WriteLine($"checkSettingPointNum = {checkSettingPointNum}, MeasurePointAmount  = { MeasurePointAmount}");
        // Only counts from -1 up to the last point's row are accepted. MeasurePoints has 5 rows, so
        // the index used must stay between 0 and 4.
        if (checkSettingPointNum < MeasurePointAmount - 1 && checkSettingPointNum >= -1)
        {
            // Worked for a two-point style: the first input moves -1 to 0 and fills P1; the second
            // moves 0 to 1, fills P2 and finishes; a third is refused by the check above.
            checkSettingPointNum += 1;
            MeasurePointIndex = checkSettingPointNum;

            // 更新MeasurePoints變數
            // 量測點座標 ------ X ---- Y ---- Z
            // 量測點1 ------ 0.11 --- 0.12 --- 0.13
            // 量測點2 ------ 0.21 --- 0.22 --- 0.23



            for (int i = 0; i < 3; i++)
            {
                // Each coordinate is the machine value taken through valueSubtraction with the
                // snapshot's value on the same axis. Both lists therefore need at least three
                // entries, and workpieceAxesTemp is null until Start first fills it.
                this.MeasurePoints[checkSettingPointNum, i] = models[i].AxisValue.valueSubtraction(workpieceAxesTemp[i].AxisValue);
            }

            // The point's button shows the point taken, and the next point's button waits for it.
            var taken = ProgressItems[checkSettingPointNum];
            taken.Values = new[] { MeasurePoints[checkSettingPointNum, 0], MeasurePoints[checkSettingPointNum, 1], MeasurePoints[checkSettingPointNum, 2] };
            taken.Color = Microsoft.Maui.Graphics.Colors.Green;
            taken.PlayAnimation = false;
            // The last button has no next one to enable.
            if (checkSettingPointNum + 1 < ProgressItems.Count)
            {
                ProgressItems[checkSettingPointNum + 1].IsEnable = true;
                ProgressItems[checkSettingPointNum + 1].Color = null;
                ProgressItems[checkSettingPointNum + 1].PlayAnimation = true;
            }

            // Measuring is finished once the last point's row is taken. After that, inputs wait
            // until a reset clears IsMeasureFinished.
            if (checkSettingPointNum == MeasurePointAmount - 1)
            {
                IsMeasureFinished = true;
                MeasurePointIndex = 0;
            }
        }

    }
    #endregion

    /// <summary>
    /// Points the web API at the current machine and fills the picker lists, diagrams and titles;
    /// controller values arrive only when Start runs. MeasureStyleItems must follow the
    /// MeasureStyle values in order, because the picker index is parsed straight into that enum.
    /// </summary>
    public XYMeasureViewModel()
    {
        var machineModel = (Application.Current as App).CurrentMachine;
        _webApi.IP = machineModel.IP;
        IsMeasureFinished = false;
        this.MeasurePoints = new double[5, 3];

        #region picker items
        // picker ini items
        this.MeasureStyleItems = new ObservableCollection<string>()
        {
            Resources.Localization.language.X_Center,
            Resources.Localization.language.Y_Center,
            Resources.Localization.language.XY_CircleCenter,
            Resources.Localization.language.X_Angle,
            Resources.Localization.language.XY_Center_X_Angle,
            Resources.Localization.language.XY_Center,
            Resources.Localization.language.Corner_Outside,
            Resources.Localization.language.Corner_Inside,
            Resources.Localization.language.Corner_Outside_X_Angle,
            Resources.Localization.language.Corner_Inside_X_Angle,
        };
        // Position n must match CornerStyle value n, because the picker index is parsed into
        // CornerStyle and also picks the diagram.
        this.CornerStyleItems = new ObservableCollection<string>()
        {
            Resources.Localization.language.BottomLeft,
            Resources.Localization.language.BottomRight,
            Resources.Localization.language.Top_Right,
            Resources.Localization.language.Top_Left
        };
        // Index + 1 is sent as the coordinate number, so this order fixes the numbering: G54 to
        // G59 are 1 to 6, and G54.1P1 to G54.1P48 are 7 to 54.
        this.CoordinatePositionItems = new ObservableCollection<string>()
        {
            "G54",
            "G55",
            "G56",
            "G57",
            "G58",
            "G59",
            "G54.1P1",
            "G54.1P2",
            "G54.1P3",
            "G54.1P4",
            "G54.1P5",
            "G54.1P6",
            "G54.1P7",
            "G54.1P8",
            "G54.1P9",
            "G54.1P10",
            "G54.1P11",
            "G54.1P12",
            "G54.1P13",
            "G54.1P14",
            "G54.1P15",
            "G54.1P16",
            "G54.1P17",
            "G54.1P18",
            "G54.1P19",
            "G54.1P20",
            "G54.1P21",
            "G54.1P22",
            "G54.1P23",
            "G54.1P24",
            "G54.1P25",
            "G54.1P26",
            "G54.1P27",
            "G54.1P28",
            "G54.1P29",
            "G54.1P30",
            "G54.1P31",
            "G54.1P32",
            "G54.1P33",
            "G54.1P34",
            "G54.1P35",
            "G54.1P36",
            "G54.1P37",
            "G54.1P38",
            "G54.1P39",
            "G54.1P40",
            "G54.1P41",
            "G54.1P42",
            "G54.1P43",
            "G54.1P44",
            "G54.1P45",
            "G54.1P46",
            "G54.1P47",
            "G54.1P48",
        };
        // The 32 entries match the range 500 to 531 checked in PickerIconSelectedIndexChangedExecute.
        this.AnglePositionItems = new ObservableCollection<string>()
        {
            "#500",
            "#501",
            "#502",
            "#503",
            "#504",
            "#505",
            "#506",
            "#507",
            "#508",
            "#509",
            "#510",
            "#511",
            "#512",
            "#513",
            "#514",
            "#515",
            "#516",
            "#517",
            "#518",
            "#519",
            "#520",
            "#521",
            "#522",
            "#523",
            "#524",
            "#525",
            "#526",
            "#527",
            "#528",
            "#529",
            "#530",
            "#531",
        };
        // Loaded once here and swapped into MeasureStyleImage by the style and corner handlers.
        imageSourceX_Center = ImageSource.FromFile("calibration1_1.png");
        imageSourceY_Center = ImageSource.FromFile("calibration2_1.png");
        imageSourceXY_CircleCenter = ImageSource.FromFile("calibration3_1.png");
        imageSourceX_Angle = ImageSource.FromFile("calibration4_1.png");
        imageSourceXY_Center_XAngle = ImageSource.FromFile("calibration5_1.png");
        imageSourceXY_Center = ImageSource.FromFile("calibration6_1.png");
        imageSourcesCorner_Outside = new ImageSource[]
        {
            ImageSource.FromFile("calibration7_1.png"),
            ImageSource.FromFile("calibration7_2.png"),
            ImageSource.FromFile("calibration7_3.png"),
            ImageSource.FromFile("calibration7_4.png")
        };
        imageSourcesCorner_Inside = new ImageSource[]
        {
            ImageSource.FromFile("calibration8_1.png"),
            ImageSource.FromFile("calibration8_2.png"),
            ImageSource.FromFile("calibration8_3.png"),
            ImageSource.FromFile("calibration8_4.png")
        };
        imageSourcesCorner_XAngle = new ImageSource[]
        {
            ImageSource.FromFile("calibration9_1.png"),
            ImageSource.FromFile("calibration9_2.png"),
            ImageSource.FromFile("calibration9_3.png"),
            ImageSource.FromFile("calibration9_4.png")
        };
        imageSourcesRECTCorner_XAngle = new ImageSource[]
        {
            ImageSource.FromFile("calibration10_1.png"),
            ImageSource.FromFile("calibration10_2.png"),
            ImageSource.FromFile("calibration10_3.png"),
            ImageSource.FromFile("calibration10_4.png")
        };

        ToolDiameterTitle = Resources.Localization.language.ToolDiameter;
        MeasureStyleTitle = Resources.Localization.language.MeasureStyle;
        ConerStyleTitle = Resources.Localization.language.CornerStyle;
        CoordinatePositionTitle = Resources.Localization.language.CoordinatePosition;
        AnglePositionTitle = Resources.Localization.language.AnglePosition;
        CommonVariableTitle = Resources.Localization.language.CommonVariable;
        MachinePositionTitle = Resources.Localization.language.MachinePosition;




        #endregion

        // Defaults until Start reads the controller: metric and five axes.
        IsMetric = true;
        this.AxisNum = 5;
        this.MachineAxes = InitialList(AxisNum);
        this.WorkpieceAxes = InitialList(AxisNum);
        // WorkpieceAxes is replaced by an equal new list made by JSON deep copy; workpieceAxesTemp
        // stays null until Start.
        this.WorkpieceAxes = CommonExtensions.DeepCloneViaJson<List<AxisLoc>>(this.WorkpieceAxes);
        this.CommonV500 = InitialList(1);
    }

    /// <summary>
    /// Its ShowToastAction is invoked from the worker threads of the loops and commands as well as
    /// from the UI.
    /// </summary>
    private DynamicToast.ToastAction _showToast = new DynamicToast.ToastAction();
    #region property

    public DynamicToast.ToastAction ShowToast
    {
        get => this._showToast;
        set
        {
            if (Equals(this._showToast, value))
                return;
            this._showToast = value;
            OnPropertyChanged();

        }
    }
    public ImageSource MeasureStyleImage
    {
        get => measureStyleImage;
        set
        {
            if (Equals(this.measureStyleImage, value))
                return;
            this.measureStyleImage = value;
            OnPropertyChanged();
        }
    }

    public ImageSource HandleWheelGif
    {
        get => handleWheelGif;
        set
        {
            if (Equals(this.handleWheelGif, value))
                return;
            this.handleWheelGif = value;
            OnPropertyChanged();
        }
    }

    public ObservableCollection<string> MeasureStyleItems
    {
        get => measureStyleItems;
        set
        {
            if (Equals(this.measureStyleItems, value))
                return;
            this.measureStyleItems = value;
            OnPropertyChanged();
        }
    }
    public ObservableCollection<string> CornerStyleItems
    {
        get => cornerStyleItems;
        set
        {
            if (Equals(this.cornerStyleItems, value))
                return;
            this.cornerStyleItems = value;
            OnPropertyChanged();
        }
    }
    public ObservableCollection<string> CoordinatePositionItems
    {
        get => coordinatePositionItems;
        set
        {
            if (Equals(this.coordinatePositionItems, value))
                return;
            this.coordinatePositionItems = value;
            OnPropertyChanged();
        }
    }
    public ObservableCollection<string> AnglePositionItems
    {
        get => anglePositionItems;
        set
        {
            if (Equals(this.anglePositionItems, value))
                return;
            this.anglePositionItems = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Also raises a change for both picker command properties, so bindings read them again and get
    /// new Command objects. Setting the index does not run the style handler itself; Start calls
    /// that handler directly.
    /// </summary>
    public int MeasureStyleSelectedIndex
    {
        get => measureStyleSelectedIndex;
        set
        {
            if (measureStyleSelectedIndex == value) return;
            this.measureStyleSelectedIndex = value;
            OnPropertyChanged(nameof(MeasureStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged(nameof(CornerStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged();
        }
    }
    public int CornerStyleSelectedIndex
    {
        get => this.cornerStyleSelectedIndex;
        set
        {
            if (this.cornerStyleSelectedIndex == value) return;
            this.cornerStyleSelectedIndex = value;
            OnPropertyChanged(nameof(CornerStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// -1 when the controller's coordinate name is not in the list.
    /// </summary>
    public int CoordinatePositionSelectedIndex
    {
        get => this.coordinatePositionSelectedIndex;
        set
        {
            if (this.coordinatePositionSelectedIndex == value) return;
            this.coordinatePositionSelectedIndex = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Picker index of the angle variable; adding 500 gives the variable number wherever it is
    /// used.
    /// </summary>
    public int VarNoSelectedIndex
    {
        get => this.varNoSelectedIndex;
        set
        {
            if (this.varNoSelectedIndex == value) return;
            this.varNoSelectedIndex = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Kept as formatted text and passed as is to valueSubtraction and valueAddition in the result
    /// formulas.
    /// </summary>
    public string ToolDiameter
    {
        get => this.toolDiameter;
        set
        {
            if (string.Equals(this.toolDiameter, value, StringComparison.Ordinal))
                return;
            this.toolDiameter = value;
            OnPropertyChanged();
        }
    }



    public int MeasurePointIndex
    {
        get => this.measurePointIndex;
        set
        {
            if (this.measurePointIndex == value) return;
            this.measurePointIndex = value;
            OnPropertyChanged();
        }
    }
    public int MeasurePointAmount
    {
        get => this.measurePointAmount;
        set
        {
            if (this.measurePointAmount == value) return;
            this.measurePointAmount = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Also the gate in CornerStyleOnPickerSelectedIndexChangedExecute: only while it is true does
    /// a corner change redraw the diagram and reset the points.
    /// </summary>
    public bool CornerStyleVisibility
    {
        get => this.cornerStyleVisibility;
        set
        {
            if (this.cornerStyleVisibility == value) return;
            this.cornerStyleVisibility = value;
            OnPropertyChanged(nameof(CornerStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged();
        }
    }

    public bool AnglePositionVisibility
    {
        get => this.anglePositionVisibility;
        set
        {
            if (this.anglePositionVisibility == value) return;
            this.anglePositionVisibility = value;
            OnPropertyChanged();
        }
    }

    public bool WorkCoordinateVisibility
    {
        get => this.workCoordinateVisibility;
        set
        {
            if (this.workCoordinateVisibility == value) return;
            this.workCoordinateVisibility = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Replaced as a whole by IniMeasureProgressPoint; SetMeasurePoints edits its items in place.
    /// </summary>
    public ObservableCollection<ProgressItemData> ProgressItems
    {
        get => this.progressItems;
        set
        {
            if (Equals(this.progressItems, value))
                return;
            this.progressItems = value;
            OnPropertyChanged(nameof(MeasureStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged(nameof(CornerStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged();
        }
    }
    public int ProgressItemsAmount
    {
        get => this.progressItemsAmount;
        set
        {
            if (this.progressItemsAmount == value) return;
            this.progressItemsAmount = value;
            OnPropertyChanged(nameof(MeasureStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged(nameof(CornerStyleOnPickerSelectedIndexChangedCommand));
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The private setter is used only by SetMeasurePoints (true), the reset and the confirm
    /// handler (false), and the constructor.
    /// </summary>
    public bool IsMeasureFinished
    {
        get => this.isMeasureFinished;
        private set
        {
            if (this.isMeasureFinished == value) return;
            this.isMeasureFinished = value;
            OnPropertyChanged();
        }
    }
    public string ToolDiameterTitle
    {
        get => this.toolDiameterTitle;
        private set
        {
            if (string.Equals(this.toolDiameterTitle, value, StringComparison.Ordinal)) return;
            this.toolDiameterTitle = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Set once in the constructor from the localized resources; no change is ever raised for them.
    /// </summary>
    public string MeasureStyleTitle { get; }
    public string ConerStyleTitle { get; }
    public string CoordinatePositionTitle { get; }
    public string AnglePositionTitle { get; }
    public string CommonVariableTitle { get; }
    public string MachinePositionTitle { get; }
    /// <summary>
    /// Within this class it only chooses the decimals of the tool diameter: three when metric, four
    /// otherwise.
    /// </summary>
    public bool IsMetric
    {
        get => this.isMetric;
        set
        {
            if (this.isMetric == value) return;
            this.isMetric = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Written by the handle loop from a worker thread, and emptied on each poll that finds the bit
    /// off.
    /// </summary>
    public string HintMessage
    {
        get => this.strHintMessage;
        set
        {
            if (string.Equals(this.strHintMessage, value, StringComparison.Ordinal))
                return;
            this.strHintMessage = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Holds one dialog at a time; opening a new one replaces the previous view.
    /// </summary>
    public ContentView MessageBox
    {
        get => this.messageBox;
        set
        {
            if (Equals(this.messageBox, value))
                return;
            this.messageBox = value;
            OnPropertyChanged();
        }
    }

    public bool MessageBoxShow
    {
        get => this.messageBoxShow;
        set
        {
            if (this.messageBoxShow == value)
                return;
            this.messageBoxShow = value;
            OnPropertyChanged();
        }
    }

    #endregion
}
