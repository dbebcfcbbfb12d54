/*
 * Builds and sends the controller's web-API requests. Each public member hands its arguments to
 * Get as an anonymous object, and Get takes the route from the calling member's own name. RouteUri
 * turns every property of that object into an escaped query value through Text, so numbers and
 * booleans read the same whatever the phone's culture. Send runs the request and parses the JSON
 * body into a WebApiResultBaseModel. The static HttpClient is shared by every instance, while IP
 * and Port belong to each instance and pick the host, unless a call names its own host.
 */
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using PrideTro.Models;
using static PrideTro.ProgramImage.Models.ProgramModel;

namespace PrideTro
{
    /// <summary>
    /// Makes the web-API client that every page uses; Port is the controller's web-API port.
    /// </summary>
    static class NcLinkerWebApiFactory
    {
        /// <summary>
        /// Default port that each new client copies when it is made, so changing it later only
        /// affects clients made afterwards.
        /// </summary>
        public static string Port { get; set; } = "5080";

        /// <summary>
        /// A fresh client on each call, so each page can set its own IP without changing another
        /// page's.
        /// </summary>
        public static INcLinkerWebApi CreateInstance() => new NcLinkerWebApi();
    }

    /// <summary>
    /// The controller's HTTP web API: each member is a GET of the route named after it, with its
    /// arguments as query values (the upload is a multipart POST). Every answer is a
    /// WebApiResultBaseModel as JSON, State 0 meaning success. A request that fails answers a
    /// non-zero State with default Values and never throws.
    /// </summary>
    class NcLinkerWebApi : INcLinkerWebApi
    {
        /// <summary>
        /// State set when no answer could be read; callers treat any State other than 0 as failure.
        /// </summary>
        public const int RequestFailed = -1;

        /// <summary>
        /// One HttpClient for every instance; a request that takes longer than five seconds is
        /// cancelled, and Send turns the resulting exception into RequestFailed.
        /// </summary>
        private static readonly HttpClient client = new() { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>
        /// Built anew on each read from the current IP and Port, so setting IP after construction
        /// takes effect on the next request.
        /// </summary>
        public Uri BaseUri => new($"http://{IP}:{Port}/");
        public string IP { get; set; } = string.Empty;
        /// <summary>
        /// Copied from the factory's Port when the instance is made.
        /// </summary>
        public string Port { get; set; } = NcLinkerWebApiFactory.Port;

        /// <summary>
        /// Formats one query value. Null gives an empty value, and a bool gives lowercase true or
        /// false rather than bool.ToString's True or False. A list of strings is joined with
        /// commas, so ["a","b"] gives a,b. Any IFormattable, such as a double or an enum, uses the
        /// invariant culture, so 1.5 is sent as 1.5 and not 1,5 on a comma-decimal phone, and
        /// ImagePath.HD is sent as HD.
        /// </summary>
        private static string Text(object value) => value switch
        {
            null => string.Empty,
            bool b => b ? "true" : "false",
            IEnumerable<string> list => string.Join(",", list),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString(),
        };

        /// <summary>
        /// Builds route?name=value&amp;… from every public property of the query object, each value
        /// escaped. SetCommonV500 with new { no = 3, value = 1.5 } gives
        /// SetCommonV500?no=3&amp;value=1.5 under the base URI. With no query the URI ends in a
        /// bare "?".
        /// </summary>
        private Uri RouteUri(string route, object query, string host)
        {
            var values = query?.GetType().GetProperties()
                .Select(p => $"{p.Name}={Uri.EscapeDataString(Text(p.GetValue(query)))}") ?? Enumerable.Empty<string>();
            // A non-null host replaces IP for this request only; the instance's Port is kept.
            var baseUri = host == null ? BaseUri : new Uri($"http://{host}:{Port}/");
            // The base ends in "/", so the route is appended to it rather than replacing its last
            // path segment.
            return new Uri(baseUri, $"{route}?{string.Join("&", values)}");
        }

        /// <summary>
        /// The request delegate runs inside the try. Any exception, whether from building the URI,
        /// the five-second timeout, a lost connection or JSON that does not parse, therefore
        /// becomes RequestFailed instead of reaching the caller.
        /// </summary>
        private async Task<WebApiResultBaseModel<T>> Send<T>(Func<Task<HttpResponseMessage>> request)
        {
            try
            {
                // The HTTP status code is not checked: whatever body comes back is parsed, and the
                // response is disposed once it has been read.
                using var response = await request();
                var body = await response.Content.ReadAsStringAsync();
                // A body that deserializes to null, such as an empty one, also counts as a failed
                // request.
                return JsonConvert.DeserializeObject<WebApiResultBaseModel<T>>(body)
                    ?? new WebApiResultBaseModel<T> { State = RequestFailed };
            }
            catch (Exception)
            {
                return new WebApiResultBaseModel<T> { State = RequestFailed };
            }
        }

        /// <summary>
        /// Route defaults to the caller's member name through CallerMemberName, so GetAbsLoc
        /// requests the route GetAbsLoc. The public members pass only query and host, never route.
        /// The URI is built inside the lambda, and so inside Send's try.
        /// </summary>
        private Task<WebApiResultBaseModel<T>> Get<T>(object query = null, string host = null, [CallerMemberName] string route = null)
            => Send<T>(() => client.GetAsync(RouteUri(route, query, host)));

        /// <summary>
        /// Setters are GETs too: the new value travels as a query value, for example
        /// SetCoordOffset(54, offset) sends gn=54 and the offset text.
        /// </summary>
        public Task<WebApiResultBaseModel<double>> SetCommonV500(int no, double value) => Get<double>(new { no, value });
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetCommonV500(int no) => Get<Dictionary<string, string>>(new { no });
        public Task<WebApiResultBaseModel<string>> SetCoordOffset(int gn, string offset) => Get<string>(new { gn, offset });
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetCoordOffset(int gn) => Get<Dictionary<string, string>>(new { gn });
        public Task<WebApiResultBaseModel<bool>> SetBeepOn(bool status) => Get<bool>(new { status });
        public Task<WebApiResultBaseModel<bool>> GetXbitOn(int address) => Get<bool>(new { address });
        public Task<WebApiResultBaseModel<bool>> GetIsHandleOn() => Get<bool>();
        public Task<WebApiResultBaseModel<int>> GetCalibrationSpindleToolNumber() => Get<int>();
        public Task<WebApiResultBaseModel<int>> GetNcCalibrationUnit() => Get<int>();
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetCalibrationMachLoc() => Get<Dictionary<string, string>>();
        public Task<WebApiResultBaseModel<string>> GetToolDiameter() => Get<string>();
        public Task<WebApiResultBaseModel<string>> SetToolDiameter(string value) => Get<string>(new { value });
        public Task<WebApiResultBaseModel<string>> GetAngleMacro() => Get<string>();
        public Task<WebApiResultBaseModel<string>> SetAngleMacro(string value) => Get<string>(new { value });
        public Task<WebApiResultBaseModel<string>> GetMesureStyle() => Get<string>();
        public Task<WebApiResultBaseModel<string>> SetMesureStyle(string value) => Get<string>(new { value });
        public Task<WebApiResultBaseModel<string>> GetWorkpieceCoordinate() => Get<string>();
        public Task<WebApiResultBaseModel<string>> SetWorkpieceCoordinate(string value) => Get<string>(new { value });
        public Task<WebApiResultBaseModel<string>> GetStandardToolLength() => Get<string>();
        public Task<WebApiResultBaseModel<string>> SetStandardToolLength(string value) => Get<string>(new { value });
        public Task<WebApiResultBaseModel<string>> GetToolLengthBySpindleOffset() => Get<string>();
        public Task<WebApiResultBaseModel<string>> GetZAixsSetterHeight() => Get<string>();
        public Task<WebApiResultBaseModel<string>> SetZAixsSetterHeight(string value) => Get<string>(new { value });

        public Task<WebApiResultBaseModel<bool>> AddPhone(string name, string model) => Get<bool>(new { name, model });
        public Task<WebApiResultBaseModel<int>> AxisNum() => Get<int>();
        public Task<WebApiResultBaseModel<bool>> CheckConnection() => Get<bool>();
        public Task<WebApiResultBaseModel<bool>> CheckPermission(string password, int userKind) => Get<bool>(new { password, userKind });
        public Task<WebApiResultBaseModel<bool>> Connect(string name, string model) => Get<bool>(new { name, model });
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetAbsLoc() => Get<Dictionary<string, string>>();
        public Task<WebApiResultBaseModel<int>> GetAutoOpTime() => Get<int>();
        public Task<WebApiResultBaseModel<Monitor.ONBPModel>> GetCurrentMainPrgInfo() => Get<Monitor.ONBPModel>();
        /// <summary>
        /// Lines is always sent as a query value, 10 when the caller gives none.
        /// </summary>
        public Task<WebApiResultBaseModel<List<string>>> GetCurrentPrgBlock(int lines = 10) => Get<List<string>>(new { lines });
        public Task<WebApiResultBaseModel<Monitor.ONBPModel>> GetCurrentSubPrgInfo() => Get<Monitor.ONBPModel>();
        public Task<WebApiResultBaseModel<int[]>> GetCurrentTime() => Get<int[]>();
        public Task<WebApiResultBaseModel<int>> GetCuttingTime() => Get<int>();
        public Task<WebApiResultBaseModel<string>> GetCycleTime() => Get<string>();
        /// <summary>
        /// Same route as the overload above, but sent to machineIP on this client's Port instead of
        /// to IP.
        /// </summary>
        public Task<WebApiResultBaseModel<string>> GetCycleTime(string machineIP) => Get<string>(host: machineIP);
        public Task<WebApiResultBaseModel<int>> GetCycleTime2() => Get<int>();
        public Task<WebApiResultBaseModel<int>> GetExt1Time() => Get<int>();
        public Task<WebApiResultBaseModel<int>> GetExt2Time() => Get<int>();
        public Task<WebApiResultBaseModel<string>> GetHMIVersion() => Get<string>();
        public Task<WebApiResultBaseModel<string>> GetLoginStatus() => Get<string>();
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetMchLoc() => Get<Dictionary<string, string>>();
        public Task<WebApiResultBaseModel<string>> GetNCControlMode() => Get<string>();
        public Task<WebApiResultBaseModel<string>> GetPLCVersion() => Get<string>();
        public Task<WebApiResultBaseModel<int>> GetPowerOnMin() => Get<int>();
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetRelatvLoc() => Get<Dictionary<string, string>>();
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetRemainLoc() => Get<Dictionary<string, string>>();
        public Task<WebApiResultBaseModel<Dictionary<string, int>>> GetServoCurrent() => Get<Dictionary<string, int>>();
        public Task<WebApiResultBaseModel<int>> GetSpindleLoad() => Get<int>();
        public Task<WebApiResultBaseModel<int>> GetSpindleToolNumber() => Get<int>();
        public Task<WebApiResultBaseModel<int>> GetStandbyToolNumber() => Get<int>();
        public Task<WebApiResultBaseModel<int>> GetStartUpTime() => Get<int>();
        public Task<WebApiResultBaseModel<string>> GetToolData(string toolNumber) => Get<string>(new { toolNumber });
        public Task<WebApiResultBaseModel<string>> GetToolNumberOnPots(int potsMax) => Get<string>(new { potsMax });
        public Task<WebApiResultBaseModel<int>> GetToolOffsetCount() => Get<int>();
        public Task<WebApiResultBaseModel<BatchToolsModel>> GetToolOffsetData(int firstIndex, int lastIndex) => Get<BatchToolsModel>(new { firstIndex, lastIndex });
        public Task<WebApiResultBaseModel<List<int>>> GetToolOffsetToolImagesType() => Get<List<int>>();
        public Task<WebApiResultBaseModel<int>> GetToolPotsMax() => Get<int>();
        public Task<WebApiResultBaseModel<Dictionary<string, string>>> GetWorkLoc() => Get<Dictionary<string, string>>();
        public Task<WebApiResultBaseModel<int>> NcUnit() => Get<int>();
        /// <summary>
        /// The caller picks T, the type the answer's Values are read as; searchpath is sent
        /// comma-joined by Text.
        /// </summary>
        public Task<WebApiResultBaseModel<T>> SearchProgram<T>(string filename, List<string> searchpath) => Get<T>(new { filename, searchpath });
        public Task<WebApiResultBaseModel<string>> SelectProgram(string path, string filename) => Get<string>(new { path, filename });
        public Task<WebApiResultBaseModel<string>> SendAlphabetKey(string key) => Get<string>(new { key });
        public Task<WebApiResultBaseModel<string>> SendControlKey(int keyCode) => Get<string>(new { keyCode });
        public Task<WebApiResultBaseModel<string>> SendShortCutKey(string keyData) => Get<string>(new { keyData });
        public Task<WebApiResultBaseModel<string>> SendSymbolKey(string key) => Get<string>(new { key });
        public Task<WebApiResultBaseModel<double>> SetToolCompD(int no, double value) => Get<double>(new { no, value });
        public Task<WebApiResultBaseModel<double>> SetToolCompL(int no, double value) => Get<double>(new { no, value });
        public Task<WebApiResultBaseModel<double>> SetToolCompWD(int no, double value) => Get<double>(new { no, value });
        public Task<WebApiResultBaseModel<double>> SetToolCompWL(int no, double value) => Get<double>(new { no, value });
        public Task<WebApiResultBaseModel<int>> SetToolOffsetToolType(int toolOffsetIndex, int toolType) => Get<int>(new { toolOffsetIndex, toolType });
        public Task<WebApiResultBaseModel<bool>> UpdateLastQueryTime(string name, string model) => Get<bool>(new { name, model });

        public Task<WebApiResultBaseModel<double>> GetUtilizationRateObject() => Get<double>();
        public Task<WebApiResultBaseModel<int>> GetShiftNumber() => Get<int>();
        public Task<WebApiResultBaseModel<int[,]>> GetWorkSetting() => Get<int[,]>();
        public Task<WebApiResultBaseModel<List<List<string>>>> GetSpecDayUtilization(string specDate) => Get<List<List<string>>>(new { specDate });
        public Task<WebApiResultBaseModel<List<List<string>>>> GetHourOfSpecMonthUtilization(string specDate) => Get<List<List<string>>>(new { specDate });

        /// <summary>
        /// The only POST: the route is named explicitly because CallerMemberName is not used here.
        /// Path goes in the query as the enum's name, and formdata is sent as the body.
        /// </summary>
        public Task<WebApiResultBaseModel<T>> UploadProgramImage<T>(MultipartFormDataContent formdata, ImagePath path)
            => Send<T>(() => client.PostAsync(RouteUri(nameof(UploadProgramImage), new { path }, null), formdata));
        /// <summary>
        /// Path is sent as HD or MEM; the caller chooses the type the listing is read as.
        /// </summary>
        public Task<WebApiResultBaseModel<T>> GetFile<T>(ImagePath path) => Get<T>(new { path });

        public Task<WebApiResultBaseModel<string>> GetCcdImage() => Get<string>();
        public Task<WebApiResultBaseModel<string>> CameraMove(int channel, int stream, string move) => Get<string>(new { channel, stream, move });
        public Task<WebApiResultBaseModel<string>> CameraZoom(int channel, int stream, string zoom) => Get<string>(new { channel, stream, zoom });
        /// <summary>
        /// Here route becomes a query value of the anonymous object. The request path still comes
        /// from CallerMemberName, because route is not passed to Get's own route parameter.
        /// </summary>
        public Task<WebApiResultBaseModel<bool>> GetVirtualPanelStatus(string route) => Get<bool>(new { route });

        /// <summary>
        /// Sent to the given machine's address rather than to this client's IP.
        /// </summary>
        public Task<WebApiResultBaseModel<int>> GetLight(string mcahineIP) => Get<int>(host: mcahineIP);
    }
}
