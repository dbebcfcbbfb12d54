/*
 * Checks the daily status and utilization charts against day records and shifts that the sim
 * routes place in the controller. Charts render as text such as "Chart: BarChart 08:00=Run", so
 * each test picks a date and then waits for that text.
 */
using PrideTro.Utilization;

namespace Tests;

public class UtilizationTests
{
    private static Host.Phone OpenUtilization() => TestApp.Open("UtilizationDailyStatusPage", "Chart: BarChart");

    [Fact]
    public void ADaysRecordsGiveTheShiftsStatusBarsAndRates()
    {
        TestApp.Ask("sim/records?date=2026-12-01&rows=00:00-07:00 Closed;07:00-09:30 Run;09:30-10:00 Alarm;10:00-18:00 Idle;18:00-24:00 Closed");
        var phone = OpenUtilization();
        phone.Execute("date Date 2026-12-01");
        // The expected bars start at 08:00 rather than at the seeded 07:00, and no Closed row
        // appears.
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Chart: BarChart 08:00=Run, 09:30=Alarm, 10:00=Idle\n")), phone.Screen());

        phone.Execute("tap Utilization");
        phone.Execute("date Date 2026-12-01");
        // Shift 1 is 08:00~17:00 (540 minutes): 90 run minutes are 17 %; hour 9 ran 30 of 60.
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("LineChart 01=17%\n") && phone.Screen().Contains("BarChart 08=100%, 09=50%, 10=0%")), phone.Screen());
        Assert.Contains("80 %", phone.Screen());
    }

    [Fact]
    public void ShiftLabelsShowTheirMinutesAsClockTimesAndAnIndexPastTheListResets()
    {
        // A single shift from minute 450 to 1005 is labelled 07:30~16:45, since 450 = 7 h 30 and
        // 1005 = 16 h 45.
        TestApp.Ask("sim/shifts?minutes=450-1005");
        try
        {
            UtilizationSetting.SelectedIndex = 1;
            var phone = OpenUtilization();
            Assert.Contains("Shift 1 (07:30~16:45)", phone.Screen());
            // Index 1 is past the end of the one-shift list, so it resets to 0.
            Assert.Equal(0, UtilizationSetting.SelectedIndex);
        }
        finally
        {
            // Puts back the two shifts that the other tests expect.
            TestApp.Ask("sim/shifts?minutes=480-1020,1020-1440");
        }
    }

    [Fact]
    public void ADayWithoutRecordsGivesAnEmptyChart()
    {
        var phone = OpenUtilization();
        phone.Execute("date Date 2020-01-15");
        // A date with no seeded records leaves nothing after the chart label.
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Chart: BarChart \n")), phone.Screen());
    }
}
