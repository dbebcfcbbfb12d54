/*
 * Describes a client for a machine's web API, addressed through a BaseUri and settable IP and Port
 * strings, where every call is asynchronous and wraps its payload in WebApiResultBaseModel<T>. The
 * calls cover calibration and machine settings, connection and permission checks, positions,
 * times, tool and program data, keys sent to the controller, dashboard utilization figures,
 * program images and camera control.
 */
using PrideTro.ProgramImage.Models;
using PrideTro.Models;
using System.Collections.Generic;
using System.Net.Http;
using static PrideTro.ProgramImage.Models.ProgramModel;

namespace PrideTro
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declared order, so None is 0 and the default;
    /// reordering them changes every number.
    /// </summary>
    public enum UserKindType
    {
        None,
        Operator,
        Editor,
        Maintenance,
        Obrelor
    }

    /// <summary>
    /// With no access modifier the interface is visible only inside its assembly.
    /// </summary>
    interface INcLinkerWebApi
    {
        Uri BaseUri { get; }
        string IP { get; set; }
        /// <summary>
        /// Port is held as a string, so the interface itself does no number or range check on it.
        /// </summary>
        string Port { get; set; }

        /// <summary>
        /// The setter returns the same payload type as its input, a double, while the matching
        /// getter returns a string dictionary.
        /// </summary>
        Task<WebApiResultBaseModel<double>> SetCommonV500(int no, double value);
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetCommonV500(int no);
        Task<WebApiResultBaseModel<string>> SetCoordOffset(int gn, string offset);
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetCoordOffset(int gn);
        Task<WebApiResultBaseModel<bool>> SetBeepOn(bool status);
        Task<WebApiResultBaseModel<bool>> GetXbitOn(int address);

        Task<WebApiResultBaseModel<bool>> GetIsHandleOn();

        /// <summary>
        /// For the calibration settings from GetToolDiameter on, values travel as strings, so any
        /// numeric parsing happens outside this interface.
        /// </summary>
        Task<WebApiResultBaseModel<int>> GetCalibrationSpindleToolNumber();
        Task<WebApiResultBaseModel<int>> GetNcCalibrationUnit();
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetCalibrationMachLoc();
        Task<WebApiResultBaseModel<string>> GetToolDiameter();
        Task<WebApiResultBaseModel<string>> SetToolDiameter(string value);
        Task<WebApiResultBaseModel<string>> GetAngleMacro();
        Task<WebApiResultBaseModel<string>> SetAngleMacro(string value);
        Task<WebApiResultBaseModel<string>> GetMesureStyle();
        Task<WebApiResultBaseModel<string>> SetMesureStyle(string value);
        Task<WebApiResultBaseModel<string>> GetWorkpieceCoordinate();
        Task<WebApiResultBaseModel<string>> SetWorkpieceCoordinate(string value);
        Task<WebApiResultBaseModel<string>> GetStandardToolLength();
        Task<WebApiResultBaseModel<string>> SetStandardToolLength(string value);
        Task<WebApiResultBaseModel<string>> GetToolLengthBySpindleOffset();
        Task<WebApiResultBaseModel<string>> GetZAixsSetterHeight();
        Task<WebApiResultBaseModel<string>> SetZAixsSetterHeight(string value);

        /// <summary>
        /// AddPhone, Connect and UpdateLastQueryTime all identify the device by the same name and
        /// model pair.
        /// </summary>
        Task<WebApiResultBaseModel<bool>> AddPhone(string name, string model);
        Task<WebApiResultBaseModel<int>> AxisNum();
        Task<WebApiResultBaseModel<bool>> CheckConnection();
        Task<WebApiResultBaseModel<bool>> CheckPermission(string password, int userKind);
        Task<WebApiResultBaseModel<bool>> Connect(string name, string model);
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetAbsLoc();
        Task<WebApiResultBaseModel<int>> GetAutoOpTime();
        Task<WebApiResultBaseModel<Monitor.ONBPModel>> GetCurrentMainPrgInfo();
        /// <summary>
        /// The default of 10 lines is an optional parameter, so callers that omit it get 10 fixed
        /// at their own call site.
        /// </summary>
        Task<WebApiResultBaseModel<List<string>>> GetCurrentPrgBlock(int lines = 10);
        Task<WebApiResultBaseModel<Monitor.ONBPModel>> GetCurrentSubPrgInfo();
        Task<WebApiResultBaseModel<int[]>> GetCurrentTime();
        Task<WebApiResultBaseModel<int>> GetCuttingTime();
        Task<WebApiResultBaseModel<string>> GetCycleTime();
        /// <summary>
        /// This overload takes a machine IP explicitly beside the parameterless form; GetCycleTime2
        /// returns an int rather than a string.
        /// </summary>
        Task<WebApiResultBaseModel<string>> GetCycleTime(string machineIP);
        Task<WebApiResultBaseModel<int>> GetCycleTime2();
        Task<WebApiResultBaseModel<int>> GetExt1Time();
        Task<WebApiResultBaseModel<int>> GetExt2Time();
        Task<WebApiResultBaseModel<string>> GetHMIVersion();
        Task<WebApiResultBaseModel<string>> GetLoginStatus();
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetMchLoc();
        Task<WebApiResultBaseModel<string>> GetNCControlMode();
        Task<WebApiResultBaseModel<string>> GetPLCVersion();
        Task<WebApiResultBaseModel<int>> GetPowerOnMin();
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetRelatvLoc();
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetRemainLoc();
        Task<WebApiResultBaseModel<Dictionary<string, int>>> GetServoCurrent();
        Task<WebApiResultBaseModel<int>> GetSpindleLoad();
        Task<WebApiResultBaseModel<int>> GetSpindleToolNumber();
        Task<WebApiResultBaseModel<int>> GetStandbyToolNumber();
        Task<WebApiResultBaseModel<int>> GetStartUpTime();
        Task<WebApiResultBaseModel<string>> GetToolData(string toolNumber);
        Task<WebApiResultBaseModel<string>> GetToolNumberOnPots(int potsMax);
        Task<WebApiResultBaseModel<int>> GetToolOffsetCount();
        /// <summary>
        /// Takes an index range from firstIndex to lastIndex and returns the tools together as one
        /// BatchToolsModel.
        /// </summary>
        Task<WebApiResultBaseModel<BatchToolsModel>> GetToolOffsetData(int firstIndex, int lastIndex);
        Task<WebApiResultBaseModel<List<int>>> GetToolOffsetToolImagesType();
        Task<WebApiResultBaseModel<int>> GetToolPotsMax();
        Task<WebApiResultBaseModel<Dictionary<string, string>>> GetWorkLoc();
        Task<WebApiResultBaseModel<int>> NcUnit();
        /// <summary>
        /// Generic: the caller picks the payload type T, as with UploadProgramImage and GetFile.
        /// </summary>
        Task<WebApiResultBaseModel<T>> SearchProgram<T>(string filename, List<string> searchpath);
        Task<WebApiResultBaseModel<string>> SelectProgram(string path, string filename);
        Task<WebApiResultBaseModel<string>> SendAlphabetKey(string key);
        /// <summary>
        /// Control keys are sent as an int code, while alphabet and symbol keys are sent as
        /// strings.
        /// </summary>
        Task<WebApiResultBaseModel<string>> SendControlKey(int keyCode);
        Task<WebApiResultBaseModel<string>> SendShortCutKey(string keyData);
        Task<WebApiResultBaseModel<string>> SendSymbolKey(string key);
        /// <summary>
        /// The four tool compensation setters share one shape: an offset number and a double value,
        /// returning a double.
        /// </summary>
        Task<WebApiResultBaseModel<double>> SetToolCompD(int no, double value);
        Task<WebApiResultBaseModel<double>> SetToolCompL(int no, double value);
        Task<WebApiResultBaseModel<double>> SetToolCompWD(int no, double value);
        Task<WebApiResultBaseModel<double>> SetToolCompWL(int no, double value);
        Task<WebApiResultBaseModel<int>> SetToolOffsetToolType(int toolOffsetIndex, int toolType);
        Task<WebApiResultBaseModel<bool>> UpdateLastQueryTime(string name, string model);

        //for dasboard                             
        Task<WebApiResultBaseModel<double>> GetUtilizationRateObject();
        Task<WebApiResultBaseModel<int>> GetShiftNumber();
        Task<WebApiResultBaseModel<int[,]>> GetWorkSetting();
        /// <summary>
        /// Both utilization queries take the date as a plain string, so its format is not checked
        /// by the type; rows come back as lists of strings.
        /// </summary>
        Task<WebApiResultBaseModel<List<List<string>>>> GetSpecDayUtilization(string specDate);
        Task<WebApiResultBaseModel<List<List<string>>>> GetHourOfSpecMonthUtilization(string specDate);


        //for ProgramImage
        Task<WebApiResultBaseModel<T>> UploadProgramImage<T>(MultipartFormDataContent formdata, ImagePath path);
        /// <summary>
        /// ImagePath comes from ProgramModel through the static using at the top.
        /// </summary>
        Task<WebApiResultBaseModel<T>> GetFile<T>(ImagePath path);

        Task<WebApiResultBaseModel<string>> GetCcdImage();
        /// <summary>
        /// Camera moves and zooms take a channel and stream number plus a string command.
        /// </summary>
        Task<WebApiResultBaseModel<string>> CameraMove(int channel, int stream, string move);
        Task<WebApiResultBaseModel<string>> CameraZoom(int channel, int stream, string zoom);
        Task<WebApiResultBaseModel<bool>> GetVirtualPanelStatus(string route);

        /// <summary>
        /// Takes a machine IP directly instead of relying on the IP property.
        /// </summary>
        Task<WebApiResultBaseModel<int>> GetLight(string mcahineIP);
    }
}
