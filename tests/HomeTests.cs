/*
 * These tests cover the machine list in the flyout. Selecting an unreachable machine shows a
 * connection failure with Reconnect, and selecting the reachable one opens its home page and lets
 * Monitor navigate. Opening the flyout refreshes each machine's light and cycle time from the
 * controller.
 */
using PrideTro;
using PrideTro.Models;

namespace Tests;

public class HomeTests
{
    /// <summary>The number of the Select button that follows the machine's name in the flyout.</summary>
    private static string SelectButton(string screen, string name)
    {
        // Tapping needs the item's screen number. The Select button is the first one at or after
        // the line that ends with the machine's name. If the name is missing, FindIndex gives −1
        // and Skip(−1) skips nothing, so the first Select button on the screen is returned.
        var lines = screen.Split('\n');
        var at = Array.FindIndex(lines, l => l.EndsWith(". " + name));
        return lines.Skip(at).First(l => l.EndsWith("[Select]")).Split('.')[0];
    }

    [Fact]
    public void SelectingAMachineConnectsAndAnUnreachableOneShowsTheFailure()
    {
        TestApp.Ask("AddPhone?name=host-phone&model=HostPhone");
        var unreachable = new MachineModel { Name = "Far", IP = "127.0.0.2", MacAddress = "1:2:3:4:5:6" };
        var phone = TestApp.Start(TestApp.Machine("Mill1"), unreachable);
        Assert.Contains("Please select a machine", phone.Screen());

        var flyout = phone.Execute("flyout");
        phone.Execute("tap " + SelectButton(flyout, "Far"));
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Unable to connect")));
        Assert.Contains("[Reconnect]", phone.Screen());

        flyout = phone.Execute("flyout");
        phone.Execute("tap " + SelectButton(flyout, "Mill1"));
        Assert.True(phone.WaitFor(() => !phone.Screen().Contains("Unable to connect") && !phone.Screen().Contains("Connecting")));
        Assert.Contains("Home - Mill1", phone.Screen());
        phone.Execute("tap Monitor");
        Assert.True(phone.WaitFor(() => phone.Shell.CurrentPage is PrideTro.Monitor.MonitorPage));
    }

    [Fact]
    public void OpeningTheFlyoutRefreshesEachMachinesLightAndCycleTime()
    {
        TestApp.Ask("sim/light?value=2");
        var phone = TestApp.Start(TestApp.Machine());
        // The first flyout command opens it with light 2 and the second closes it. The third
        // reopens it after the light is changed to 1, and only this reopening should pick up the
        // new state.
        var stopped = phone.Execute("flyout");
        phone.Execute("flyout");
        TestApp.Ask("sim/light?value=1");
        phone.Execute("flyout");
        var running = phone.Screen();

        var shown = phone.Invoke(() => ((AppShellViewModel)phone.Shell.BindingContext).Machines.Single());
        Assert.Equal(1, shown.Light);
        // A cycle time in hh:mm:ss form is expected with light 1 and not with light 2.
        Assert.Matches(@"\d\d:\d\d:\d\d", shown.CYCTime);
        Assert.DoesNotMatch(@"\d\d:\d\d:\d\d", stopped);
        Assert.Matches(@"\d\d:\d\d:\d\d", running);
    }
}
