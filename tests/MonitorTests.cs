using PrideTro.Monitor;
using PrideTro.NcTimes;

namespace Tests;

public class MonitorTests
{
    private static Host.Phone OpenMonitor()
    {
        var phone = TestApp.Start(TestApp.Machine());
        phone.Execute("go MonitorPage");
        Assert.True(phone.WaitFor(() => phone.Shell.CurrentPage is MonitorPage));
        return phone;
    }

    [Fact]
    public void ProgramTabShowsTheRunningProgramAndAxisTabFollowsTheMachine()
    {
        // The program is selected before the page opens, so the program tab shows O0001 from the
        // start.
        TestApp.Ask("SelectProgram?path=MEM&filename=O0001");
        var phone = OpenMonitor();
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("O O0001") && phone.Screen().Contains("CYC ")));

        TestApp.Ask("sim/move?axis=X&value=33.25");
        phone.Execute("tap Axis");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("33.250")));
    }

    [Fact]
    public void AxesAreCappedAtFiveAndLoadMetersAtSpindlePlusFive()
    {
        TestApp.Ask("sim/axes?count=7");
        try
        {
            var phone = OpenMonitor();
            phone.Execute("tap Axis");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("\n9. 0.000") || phone.Screen().Contains("B\n")));
            // The tab's view model is reached through the page view model's CurrentView property
            // by reflection.
            var axisVM = phone.Invoke(() => (AxisViewModel)((ContentView)phone.Shell.CurrentPage.BindingContext.GetType().GetProperty("CurrentView").GetValue(phone.Shell.CurrentPage.BindingContext)).BindingContext);
            Assert.True(phone.WaitFor(() => axisVM.AxisNum == 5));

            phone.Execute("tap Load");
            var loadVM = phone.Invoke(() => (LoadViewModel)((ContentView)phone.Shell.CurrentPage.BindingContext.GetType().GetProperty("CurrentView").GetValue(phone.Shell.CurrentPage.BindingContext)).BindingContext);
            // Six meters are the spindle first, then the five capped axes. That is why Skip(1)
            // gives X through B.
            Assert.True(phone.WaitFor(() => loadVM.LoadMeters.Count == 6));
            Assert.Equal(new[] { "X", "Y", "Z", "A", "B" }, phone.Invoke(() => loadVM.LoadMeters.Skip(1).Select(m => m.ItemName).ToArray()));
        }
        finally
        {
            TestApp.Ask("sim/axes?count=5");
        }
    }

    [Fact]
    public void NcTimesShowTheClockAndThePackedCountersAndStopWhenLeft()
    {
        var phone = TestApp.Open("NcTimesView", "812:30:00");
        // The date is shown as year.month.day without leading zeros.
        Assert.Contains(DateTime.Now.ToString("yyyy.M.d"), phone.Screen());

        // Covered by another page and uncovered within a polling round: still one loop, a round a second.
        int Rounds() => System.Text.Json.JsonDocument.Parse(TestApp.Ask("sim/requests?route=GetCurrentTime")).RootElement.GetProperty("Values").GetInt32();
        phone.Invoke(() => phone.Shell.GoToAsync("ToolOffsetPage"));
        phone.Invoke(() => phone.Shell.SendBackButtonPressed());
        phone.Settle(1);
        var rounds = Rounds();
        phone.Settle(4);
        // About one request a second over 4 s gives 2 to 5. A second loop started on returning
        // would roughly double this.
        Assert.InRange(Rounds() - rounds, 2, 5);

        phone.Execute("go //HomePage");
        phone.Settle(2.5);
        var before = TestApp.Ask("sim/requests?route=GetPowerOnMin");
        phone.Settle(2.5);
        // After leaving for the home page, the GetPowerOnMin count must stay the same over 2.5 s.
        Assert.Equal(before, TestApp.Ask("sim/requests?route=GetPowerOnMin"));
    }
}
