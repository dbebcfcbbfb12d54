// Controller stand-in: the CNC controller's HTTP web API, for one machine kept in memory. It is a
// device, not the controller's software: it answers every route from its state, setters change
// what getters answer afterwards, and what a person does at the machine is done on /sim/....
//
// Start: dotnet run --project stubs/Controller -- --urls http://127.0.0.1:5080
//
// Wire format (the app's NcLinkerWebApi follows it):
// - GET /{Member}?arg=value... for each INcLinkerWebApi member, arguments by name, invariant
//   culture, lists comma-separated; UploadProgramImage is a multipart POST.
// - Every answer is {"State": 0, "Values": ...} (Newtonsoft JSON); State 0 is success, 1 a refusal.
// Payload shapes that the interface does not fix:
// - Positions: {"X": "12.345", ...} axis name -> value text, in axis order (3 decimals metric,
//   4 inch). GetCoordOffset(gn) the same for work coordinate gn (1 = G54 ... 6 = G59,
//   7.. = G54.1P1..); SetCoordOffset(gn, offset): offset is "X,Y[,Z...]" values in axis order, an
//   empty value leaving that axis as it is.
//   GetCommonV500(no): {"#no": "value"}.
// - GetCurrentTime: [year, month, day, hour, minute, second]. The seven time counters are packed
//   as H*10000 + M*100 + S.
// - GetWorkSetting: int[shifts, 2], start and end of each shift in minutes from midnight.
// - GetSpecDayUtilization(specDate "yyyy-MM-dd"): rows [start "HH:mm", end "HH:mm", state], state
//   one of Run, Idle, Alarm, Closed, in order; a day without records has no rows.
// - GetHourOfSpecMonthUtilization(specDate): one row per day of that month up to specDate:
//   ["yyyy-MM-dd", run minutes in hour 0, ..., run minutes in hour 23].
// - GetUtilizationRateObject: the target utilization in percent.
// - GetToolOffsetData(firstIndex, lastIndex): {"Length": [...], "LengthWear": [...], "Radius":
//   [...], "RadiusWear": [...]} for offset numbers firstIndex..lastIndex (numbers start at 1).
// - SearchProgram: [{"fileName", "fileSize" (bytes), "editTime" ("yyyy/MM/dd HH:mm"), "filePath"}]
//   of the programs in the given folders whose name contains the text.
// - GetFile(path HD|MEM): [{"FileName", "Image" (Base64 PNG or null)}] for each program of that
//   folder; UploadProgramImage(path) takes the form fields "fileName" and "file" (the picture).
// - GetCcdImage: a Base64 PNG frame that shows the camera's zoom and position.
// - Light: 1 running, 2 idle, 3 alarm.
using System.IO.Compression;
using System.Globalization;
using Newtonsoft.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var machine = new Machine();

IResult Answer(object values, bool ok = true) =>
    Results.Text(JsonConvert.SerializeObject(new { State = ok ? 0 : 1, Values = values }), "application/json");

void Get(string route, Func<HttpRequest, object> answer) =>
    app.MapGet("/" + route, (HttpRequest request) => { lock (machine) { machine.Count(route); return Answer(answer(request)); } });

void Refusable(string route, Func<HttpRequest, (bool, object)> answer) =>
    app.MapGet("/" + route, (HttpRequest request) => { lock (machine) { machine.Count(route); var (ok, values) = answer(request); return Answer(values, ok); } });

string S(HttpRequest r, string name) => r.Query[name].ToString();
int I(HttpRequest r, string name) => int.Parse(S(r, name), CultureInfo.InvariantCulture);
double D(HttpRequest r, string name) => double.Parse(S(r, name), CultureInfo.InvariantCulture);

// phones
Get("AddPhone", r => machine.Phones.Add((S(r, "name"), S(r, "model"))) || true);
Get("Connect", r => machine.Phones.Contains((S(r, "name"), S(r, "model"))));
Get("UpdateLastQueryTime", r => machine.Phones.Contains((S(r, "name"), S(r, "model"))));
Get("CheckConnection", r => true);
Get("GetLight", r => machine.Light);

// positions and loads
Get("NcUnit", r => machine.Unit);
Get("AxisNum", r => machine.Axes.Length);
Get("GetMchLoc", r => machine.Positions(machine.Mach));
Get("GetCalibrationMachLoc", r => machine.Positions(machine.Mach));
Get("GetAbsLoc", r => machine.Positions(machine.Absolute()));
Get("GetRelatvLoc", r => machine.Positions(machine.Absolute()));
Get("GetRemainLoc", r => machine.Positions(new double[machine.Axes.Length]));
Get("GetWorkLoc", r => machine.Positions(machine.Offset(machine.WorkCoordinate)));
Get("GetSpindleLoad", r => machine.Light == 1 ? 35 + DateTime.Now.Second % 20 : 0);
Get("GetServoCurrent", r => machine.Axes.Select((a, i) => (a, i)).ToDictionary(x => x.a, x => machine.Light == 1 ? 10 + 7 * x.i + DateTime.Now.Second % 5 : 0));

// program
Get("GetCurrentMainPrgInfo", r => new { O = machine.Program, N = $"{machine.Line * 10}", B = $"{machine.Line}", P = "0" });
Get("GetCurrentSubPrgInfo", r => new { O = "0", N = "0", B = "0", P = "0" });
Get("GetCurrentPrgBlock", r => machine.Block(I(r, "lines")));
Get("GetCycleTime", r => TimeSpan.FromSeconds(machine.CycleSeconds()).ToString(@"hh\:mm\:ss"));
Get("GetNCControlMode", r => machine.Light == 1 ? "MEM SSS" : "MEM");

// times
Get("GetCurrentTime", r => { var n = DateTime.Now; return new[] { n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second }; });
Get("GetPowerOnMin", r => Machine.Packed(machine.Uptime() + TimeSpan.FromHours(1520)));
Get("GetAutoOpTime", r => Machine.Packed(TimeSpan.FromHours(812.5)));
Get("GetStartUpTime", r => Machine.Packed(machine.Uptime()));
Get("GetExt1Time", r => Machine.Packed(TimeSpan.Zero));
Get("GetExt2Time", r => Machine.Packed(TimeSpan.Zero));
Get("GetCycleTime2", r => Machine.Packed(TimeSpan.FromSeconds(machine.CycleSeconds())));
Get("GetCuttingTime", r => Machine.Packed(TimeSpan.FromHours(640.25)));

// utilization
Get("GetShiftNumber", r => machine.Shifts.GetLength(0));
Get("GetWorkSetting", r => machine.Shifts);
Get("GetUtilizationRateObject", r => machine.Target);
Get("GetSpecDayUtilization", r => machine.Day(DateTime.Parse(S(r, "specDate"), CultureInfo.InvariantCulture)));
Get("GetHourOfSpecMonthUtilization", r => machine.Month(DateTime.Parse(S(r, "specDate"), CultureInfo.InvariantCulture)));

// tool offsets
Get("GetToolOffsetCount", r => machine.Tools.Length);
Refusable("GetToolOffsetData", r =>
{
    int first = I(r, "firstIndex"), last = Math.Min(I(r, "lastIndex"), machine.Tools.Length);
    if (first < 1 || first > last) return (false, null);
    var tools = machine.Tools[(first - 1)..last];
    return (true, new
    {
        Length = tools.Select(t => t[0]),
        LengthWear = tools.Select(t => t[1]),
        Radius = tools.Select(t => t[2]),
        RadiusWear = tools.Select(t => t[3]),
    });
});
foreach (var (route, column) in new[] { ("SetToolCompL", 0), ("SetToolCompWL", 1), ("SetToolCompD", 2), ("SetToolCompWD", 3) })
{
    Refusable(route, r =>
    {
        int no = I(r, "no");
        if (no < 1 || no > machine.Tools.Length || machine.EditProtect) return (false, 0.0);
        return (true, machine.Tools[no - 1][column] = D(r, "value"));
    });
}
Get("GetToolOffsetToolImagesType", r => machine.ToolTypes);
Get("SetToolOffsetToolType", r => machine.ToolTypes[I(r, "toolOffsetIndex")] = I(r, "toolType"));

// programs
Get("SearchProgram", r =>
{
    var text = S(r, "filename");
    var folders = S(r, "searchpath").Split(',', StringSplitOptions.RemoveEmptyEntries);
    return machine.Folders.Where(f => folders.Contains(f.Key)).SelectMany(f => f.Value
        .Where(p => p.Name.Contains(text, StringComparison.OrdinalIgnoreCase))
        .Select(p => new { fileName = p.Name, fileSize = p.Text.Length.ToString(), editTime = p.Edited.ToString("yyyy/MM/dd HH:mm"), filePath = f.Key })).ToList();
});
Refusable("SelectProgram", r =>
{
    var found = !machine.EditProtect && machine.Folders.TryGetValue(S(r, "path"), out var programs) && programs.Any(p => p.Name == S(r, "filename"));
    if (found) { machine.Program = S(r, "filename"); machine.Line = 0; }
    return (found, found ? machine.Program : null);
});
Get("GetFile", r => machine.Folders[S(r, "path")].Select(p => new { FileName = p.Name, Image = p.Image }).ToList());
app.MapPost("/UploadProgramImage", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var file = form.Files.GetFile("file");
    lock (machine)
    {
        var program = machine.Folders.TryGetValue(request.Query["path"].ToString(), out var programs)
            ? programs.FirstOrDefault(p => p.Name == form["fileName"].ToString()) : null;
        if (program == null || file == null) return Answer(false, false);
        using var bytes = new MemoryStream();
        file.CopyTo(bytes);
        program.Image = Convert.ToBase64String(bytes.ToArray());
        return Answer(true);
    }
});

// camera
Get("GetCcdImage", r => machine.Frame());
Get("CameraMove", r => machine.Move(S(r, "move")));
Get("CameraZoom", r => machine.Zoom(S(r, "zoom")));

// virtual panel
Get("GetVirtualPanelStatus", r => machine.Panel.TryGetValue(S(r, "route"), out var on) && on);
app.MapGet("/Assets/Image/VirtualPanel/{name}", (string name) => Results.Bytes(Png.Blank(), "image/png"));

// calibration
Get("GetXbitOn", r => machine.XBits.Contains(I(r, "address")));
Get("SetBeepOn", r => { machine.Beeps.Add(bool.Parse(S(r, "status"))); return bool.Parse(S(r, "status")); });
Get("GetNcCalibrationUnit", r => machine.Unit);
foreach (var name in new[] { "ToolDiameter", "AngleMacro", "MesureStyle", "WorkpieceCoordinate", "StandardToolLength", "ZAixsSetterHeight" })
{
    Get("Get" + name, r => machine.Settings[name]);
    Get("Set" + name, r => machine.Settings[name] = S(r, "value"));
}
Get("GetCalibrationSpindleToolNumber", r => machine.SpindleTool);
Get("GetToolLengthBySpindleOffset", r => machine.Tools[machine.SpindleTool - 1][0].ToString("0.000", CultureInfo.InvariantCulture));
Get("GetIsHandleOn", r => machine.HandleMode);
Get("GetCommonV500", r => new Dictionary<string, string> { [$"#{I(r, "no")}"] = machine.Common.GetValueOrDefault(I(r, "no")).ToString("0.0000", CultureInfo.InvariantCulture) });
Get("SetCommonV500", r => machine.Common[I(r, "no")] = D(r, "value"));
Get("GetCoordOffset", r => machine.Positions(machine.Offset(I(r, "gn"))));
Refusable("SetCoordOffset", r =>
{
    var values = S(r, "offset").Split(',');
    if (values.All(v => v.Length == 0) || values.Length > machine.Axes.Length) return (false, null);
    var offset = machine.Offset(I(r, "gn"));
    for (int i = 0; i < values.Length; i++)
    {
        if (values[i].Length > 0) offset[i] = double.Parse(values[i], CultureInfo.InvariantCulture);
    }
    return (true, S(r, "offset"));
});

// keys
string Key(string key) { machine.Keys.Enqueue(key); return key; }
Get("SendAlphabetKey", r => Key($"alphabet {S(r, "key")}"));
Get("SendSymbolKey", r => Key($"symbol {S(r, "key")}"));
Get("SendControlKey", r => Key($"control {S(r, "keyCode")}"));
Get("SendShortCutKey", r => Key($"shortcut {S(r, "keyData")}"));

// what a person does at the machine
Get("sim/move", r => machine.Mach[Array.IndexOf(machine.Axes, S(r, "axis"))] = D(r, "value"));
Get("sim/handle", r => bool.Parse(S(r, "on")) ? machine.XBits.Add(Machine.HandleButton) : !machine.XBits.Remove(Machine.HandleButton));
Get("sim/light", r => machine.Light = I(r, "value"));
Get("sim/handlemode", r => machine.HandleMode = bool.Parse(S(r, "on")));
Get("sim/unit", r => machine.Unit = I(r, "value"));
Get("sim/panel", r => machine.Panel[S(r, "route")] = bool.Parse(S(r, "on")));
Get("sim/protect", r => machine.EditProtect = bool.Parse(S(r, "on")));
Get("sim/target", r => machine.Target = D(r, "value"));
Get("sim/shifts", r => machine.SetShifts(S(r, "minutes")));
Get("sim/records", r => machine.SetDay(DateTime.Parse(S(r, "date"), CultureInfo.InvariantCulture), S(r, "rows")));
Get("sim/axes", r => machine.SetAxes(I(r, "count")));
Get("sim/requests", r => machine.Requests.GetValueOrDefault(S(r, "route")));
Get("sim/keys", r => machine.Keys.ToList());
Get("sim/beeps", r => machine.Beeps);
Get("sim/camera", r => new { machine.CameraX, machine.CameraY, machine.CameraZoom, machine.CameraMoves });

app.Run();

/// <summary>The machine's state.</summary>
class Machine
{
    public const int HandleButton = 543;

    private readonly DateTime started = DateTime.Now;
    private DateTime cycleStart = DateTime.Now;

    public string[] Axes = { "X", "Y", "Z", "A", "B" };
    public double[] Mach = { 120.5, -45.25, -210.0, 0, 90 };
    public readonly Dictionary<string, int> Requests = new();
    private readonly Dictionary<int, double[]> offsets = new();
    public readonly HashSet<(string, string)> Phones = new();
    public readonly HashSet<int> XBits = new();
    public readonly List<bool> Beeps = new();
    public readonly Queue<string> Keys = new();
    public readonly Dictionary<int, double> Common = new();
    public readonly Dictionary<string, bool> Panel = new() { ["GetXAxisZero"] = true, ["GetEdit"] = true };
    public readonly Dictionary<string, string> Settings = new()
    {
        ["ToolDiameter"] = "10.000",
        ["AngleMacro"] = "500",
        ["MesureStyle"] = "1",
        ["WorkpieceCoordinate"] = "G54",
        ["StandardToolLength"] = "100.000",
        ["ZAixsSetterHeight"] = "-300.000",
    };
    public int[,] Shifts = { { 480, 1020 }, { 1020, 1440 } };
    public double Target = 80;

    /// <summary>Sets the shifts from "480-1020,1020-1440" (minutes from midnight).</summary>
    public int SetShifts(string minutes)
    {
        var shifts = minutes.Split(',').Select(s => s.Split('-').Select(int.Parse).ToArray()).ToArray();
        Shifts = new int[shifts.Length, 2];
        for (int i = 0; i < shifts.Length; i++) (Shifts[i, 0], Shifts[i, 1]) = (shifts[i][0], shifts[i][1]);
        return shifts.Length;
    }
    public readonly double[][] Tools = Enumerable.Range(1, 200).Select(n => new[] { 100 + n * 0.5, 0.0, n % 20 * 0.5, 0.0 }).ToArray();
    public readonly List<int> ToolTypes = Enumerable.Repeat(0, 200).ToList();
    public readonly Dictionary<string, List<StoredProgram>> Folders = new()
    {
        ["MEM"] = new() { new("O0001", 40), new("O1234", 25), new("O2000", 60) },
        ["HD"] = new() { new("O1234_HD", 80), new("FLANGE", 120) },
        ["USB"] = new() { new("O9001", 30) },
        ["DS"] = new(),
        ["SD"] = new() { new("O1234_SD", 45) },
    };

    public int Unit;
    public bool EditProtect;
    public bool HandleMode = true;

    public Machine()
    {
        Folders["HD"][0].Image = Convert.ToBase64String(Png.Grey(2, 2, new byte[] { 0, 90, 180, 255 }));
    }
    public int Light = 1;
    public int WorkCoordinate = 1;
    public int SpindleTool = 1;
    public string Program = "O0001";
    public int Line;
    public int CameraX, CameraY, CameraZoom = 1;
    public readonly List<string> CameraMoves = new();

    /// <summary>Counts the requests of each route, so a run can see polling stop.</summary>
    public void Count(string route)
    {
        Requests[route] = Requests.GetValueOrDefault(route) + 1;
    }

    /// <summary>Makes a machine with this many axes, from X, Y, Z, A, B, C, U, V, W.</summary>
    public int SetAxes(int count)
    {
        Axes = "XYZABCUVW".Take(count).Select(c => c.ToString()).ToArray();
        Array.Resize(ref Mach, count);
        offsets.Clear();
        return count;
    }

    public double[] Offset(int gn) => offsets.TryGetValue(gn, out var offset) ? offset : offsets[gn] = new double[Axes.Length];

    public double[] Absolute() => Mach.Select((v, i) => v - Offset(WorkCoordinate)[i]).ToArray();

    public Dictionary<string, string> Positions(double[] values) =>
        Axes.Select((a, i) => (a, i)).ToDictionary(x => x.a, x => values[x.i].ToString(Unit == 0 ? "0.000" : "0.0000", CultureInfo.InvariantCulture));

    public TimeSpan Uptime() => DateTime.Now - started;

    public int CycleSeconds() => Light == 1 ? (int)(DateTime.Now - cycleStart).TotalSeconds : 0;

    public static int Packed(TimeSpan time) => (int)time.TotalHours * 10000 + time.Minutes * 100 + time.Seconds;

    /// <summary>Lines from the one before the running line on; the running line advances each second while running.</summary>
    public List<string> Block(int lines)
    {
        var program = Folders.Values.SelectMany(f => f).First(p => p.Name == Program);
        if (Light == 1) Line = (int)(DateTime.Now - cycleStart).TotalSeconds % program.Lines.Count;
        return Enumerable.Range(Line - 1, lines).Select(i => i >= 0 && i < program.Lines.Count ? program.Lines[i] : string.Empty).ToList();
    }

    private readonly Dictionary<DateTime, List<List<string>>> days = new();

    /// <summary>
    /// The day's records: made up once for a day of the last 90 (seeded by the date), none for
    /// any other day, or what /sim/records set.
    /// </summary>
    public List<List<string>> Day(DateTime date)
    {
        date = date.Date;
        if (days.TryGetValue(date, out var stored)) return stored;
        var rows = new List<List<string>>();
        if (date > DateTime.Today || date < DateTime.Today.AddDays(-90)) return rows;
        var random = new Random(date.Year * 1000 + date.DayOfYear);
        var states = new[] { "Run", "Run", "Idle", "Alarm", "Closed" };
        for (int minute = 0; minute < 1440;)
        {
            var length = 30 + random.Next(8) * 15;
            var end = Math.Min(1440, minute + length);
            rows.Add(new() { $"{minute / 60:00}:{minute % 60:00}", $"{end / 60:00}:{end % 60:00}", states[random.Next(states.Length)] });
            minute = end;
        }
        return days[date] = rows;
    }

    /// <summary>Sets a day's records from "08:00-12:00 Run;12:00-13:00 Idle;...".</summary>
    public int SetDay(DateTime date, string rows)
    {
        days[date.Date] = rows.Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Select(row => row.Split(' ', '-')).Select(p => new List<string> { p[0], p[1], p[2] }).ToList();
        return days[date.Date].Count;
    }

    public List<List<string>> Month(DateTime date)
    {
        var rows = new List<List<string>>();
        for (var day = new DateTime(date.Year, date.Month, 1); day <= date.Date; day = day.AddDays(1))
        {
            var row = new List<string> { day.ToString("yyyy-MM-dd") };
            var hours = new int[24];
            foreach (var period in Day(day).Where(p => p[2] == "Run"))
            {
                int from = Minutes(period[0]), to = Minutes(period[1]);
                for (int m = from; m < to; m++) hours[m / 60]++;
            }
            row.AddRange(hours.Select(h => h.ToString()));
            rows.Add(row);
        }
        return rows;
    }

    private static int Minutes(string time) => int.Parse(time[..2]) * 60 + int.Parse(time[3..]);

    public string Move(string move)
    {
        CameraMoves.Add(move);
        (CameraX, CameraY) = move switch
        {
            "up" => (CameraX, CameraY - 1),
            "down" => (CameraX, CameraY + 1),
            "left" => (CameraX - 1, CameraY),
            "right" => (CameraX + 1, CameraY),
            "home" => (0, 0),
            _ => (CameraX, CameraY),
        };
        return move;
    }

    public string Zoom(string zoom)
    {
        CameraMoves.Add(zoom);
        CameraZoom = Math.Clamp(CameraZoom + (zoom == "tele" ? 1 : zoom == "wide" ? -1 : 0), 1, 4);
        return zoom;
    }

    /// <summary>A 64x48 grey frame with a white cross at the camera's position, larger when zoomed.</summary>
    public string Frame()
    {
        const int width = 64, height = 48;
        var pixels = new byte[width * height];
        Array.Fill(pixels, (byte)60);
        int cx = Math.Clamp(width / 2 + CameraX * 4, 0, width - 1), cy = Math.Clamp(height / 2 + CameraY * 4, 0, height - 1);
        for (int d = -3 * CameraZoom; d <= 3 * CameraZoom; d++)
        {
            if (cx + d >= 0 && cx + d < width) pixels[cy * width + cx + d] = 255;
            if (cy + d >= 0 && cy + d < height) pixels[(cy + d) * width + cx] = 255;
        }
        return Convert.ToBase64String(Png.Grey(width, height, pixels));
    }
}

class StoredProgram
{
    public StoredProgram(string name, int lines)
    {
        Name = name;
        Lines = new List<string> { $"%", $"{name}" };
        for (int i = 1; Lines.Count < lines; i++) Lines.Add($"N{i * 10} G01 X{i * 1.5:0.0} Y{-i:0.0} F1200");
        Lines.Add("M30");
        Text = string.Join("\n", Lines);
    }

    public string Name { get; }
    public List<string> Lines { get; }
    public string Text { get; }
    public DateTime Edited { get; } = new(2026, 11, 3, 9, 30, 0);
    public string Image { get; set; }
}

/// <summary>Writes greyscale PNG files.</summary>
static class Png
{
    public static byte[] Blank() => Grey(1, 1, new byte[] { 0 });

    public static byte[] Grey(int width, int height, byte[] pixels)
    {
        using var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new byte[13];
        BigEndian(header, 0, width);
        BigEndian(header, 4, height);
        header[8] = 8; // bit depth; colour type 0 (grey)
        Chunk(png, "IHDR", header);
        using var raw = new MemoryStream();
        using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, leaveOpen: true))
        {
            for (int y = 0; y < height; y++)
            {
                zlib.WriteByte(0);
                zlib.Write(pixels, y * width, width);
            }
        }
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    private static void Chunk(Stream png, string type, byte[] data)
    {
        var length = new byte[4];
        BigEndian(length, 0, data.Length);
        png.Write(length);
        var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        png.Write(body);
        var crc = new byte[4];
        BigEndian(crc, 0, (int)Crc(body));
        png.Write(crc);
    }

    private static uint Crc(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (var b in data)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }

    private static void BigEndian(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)(value >> 24);
        buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8);
        buffer[offset + 3] = (byte)value;
    }
}
