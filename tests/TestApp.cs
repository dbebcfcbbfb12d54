using System.Net;
using System.Net.Sockets;
using Host;
using PrideTro;
using PrideTro.Models;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// The app as the phone stand-in runs it, against one controller stand-in on a loopback port,
/// with its database in a folder of its own.
/// </summary>
public static class TestApp
{
    /// <summary>127.0.0.1 and the MAC 00:1A:2B:3C:4D:5E, as a machine's match code.</summary>
    public const string MatchCode = "fwAAAQAaKzxNXg";

    public static readonly string Controller;

    private static Phone last;

    static TestApp()
    {
        var folder = Path.Combine(Path.GetTempPath(), $"pridetro-tests-{Environment.ProcessId}");
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        var port = FreePort();
        Controller = $"http://127.0.0.1:{port}/";
        NcLinkerWebApiFactory.Port = port.ToString();
        var controller = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet")
        {
            ArgumentList = { Path.Combine(AppContext.BaseDirectory, "Controller.dll"), "--urls", Controller, "--Logging:LogLevel:Default=Warning" },
            WorkingDirectory = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "stubs", "Controller"),
            RedirectStandardOutput = true,
        });
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => controller.Kill();
        using var http = new HttpClient();
        for (int i = 0; i < 300; i++)
        {
            try { http.GetStringAsync(Controller + "CheckConnection").Wait(); break; }
            catch { Thread.Sleep(100); }
        }
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Starts the app with exactly these machines stored; the first one, if any, is the current one.
    /// </summary>
    public static Phone Start(params MachineModel[] machines)
    {
        // The last test's pages stop polling, as when the operator leaves them.
        last?.Invoke(() => last.Shell.GoToAsync("//LoadingPage"));
        foreach (var stored in App.Database.GetMachinesAsync().Result) App.Database.DeleteMachineAsync(stored).Wait();
        foreach (var machine in machines) App.Database.SaveMachineAsync(machine).Wait();
        App.TestMode = false;
        var phone = last = Phone.Start();
        if (machines.Length > 0) phone.Invoke(() => ((App)Application.Current).CurrentMachine = machines[0]);
        return phone;
    }

    /// <summary>
    /// Starts the app with one machine, opens the page of this route and waits until it shows the text.
    /// </summary>
    public static Phone Open(string route, string shown)
    {
        var phone = Start(Machine());
        phone.Execute($"go {route}");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains(shown)), phone.Screen());
        return phone;
    }

    public static MachineModel Machine(string name = "Mill1") => new() { Name = name, IP = "127.0.0.1", MacAddress = "0:1A:2B:3C:4D:5E" };

    /// <summary>Asks the controller stand-in directly (its /sim routes, or a getter).</summary>
    public static string Ask(string route)
    {
        using var http = new HttpClient();
        return http.GetStringAsync(Controller + route).Result;
    }
}
