using PrideTro.Data;
using PrideTro.Models;

namespace PrideTro;

/// <summary>
/// The application: the machine database, the machine the pages work on, and the window that holds
/// the Shell.
/// </summary>
public partial class App : Application
{
    private static MachineDatabase database;

    /// <summary>
    /// Opened on first use, so it exists before the Shell and the first page read it.
    /// </summary>
    public static MachineDatabase Database => database ??= new MachineDatabase(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PrideTro.db3"));

    /// <summary>
    /// Set when the "testmode" machine is entered: the pages show sample data and talk to no
    /// controller.
    /// </summary>
    public static bool TestMode { get; set; }

    public MachineModel CurrentMachine { get; set; }

    public App()
    {
        InitializeComponent();
    }

    protected override Window CreateWindow(IActivationState activationState) => new(new AppShell());
}
