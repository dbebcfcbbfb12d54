/*
 * Exercises the tool offset page against the controller process. Edits typed on the phone are
 * confirmed by reading the controller back through TestApp.Ask, while paging and search are
 * confirmed through the view model's ToolOffsetTable. OnRow turns a tool number into an element
 * number on the rendered screen, so tests reach entries by their position relative to the row's
 * heading line. The sim routes set controller state and report the requests it received, which
 * lets a test prove that no write was sent.
 */
using PrideTro.ToolOffset;

namespace Tests;

public class ToolOffsetTests
{
    /// <summary>
    /// Tests begin only once the screen shows the initial list of 20 rows.
    /// </summary>
    private static Host.Phone OpenToolOffset() => TestApp.Open("ToolOffsetPage", "List of 20");

    private static ToolOffsetViewModel ViewModel(Host.Phone phone) => phone.Invoke(() => (ToolOffsetViewModel)phone.Shell.CurrentPage.BindingContext);

    /// <summary>The number of the element on the row of this offset number, counted from it.</summary>
    private static string OnRow(string screen, int toolNumber, int after)
    {
        var lines = screen.Split('\n');
        // For tool 2 and after = 2, this finds the line ending in ". 2", moves two lines down and
        // returns the text before the first '.', for example "7" from "7. Entry: 0.0000".
        var at = Array.FindIndex(lines, l => l.EndsWith($". {toolNumber}"));
        return lines[at + after].Split('.')[0];
    }

    [Fact]
    public void EditedLengthAndRadiusWearReachTheController()
    {
        var phone = OpenToolOffset();
        var screen = phone.Screen();
        // On a row, +1 is a tap target that switches to the radius columns, +2 is the length
        // entry, and after the switch +3 is the radius wear entry.
        phone.Execute($"type {OnRow(screen, 2, 2)} 123.25");
        Assert.True(phone.WaitFor(() => TestApp.Ask("GetToolOffsetData?firstIndex=2&lastIndex=2").Contains("\"Length\":[123.25]")));

        screen = phone.Execute($"tap {OnRow(screen, 2, 1)}");
        Assert.Contains("Radius / Radius wear", screen);
        phone.Execute($"type {OnRow(screen, 2, 3)} -0.02");
        Assert.True(phone.WaitFor(() => TestApp.Ask("GetToolOffsetData?firstIndex=2&lastIndex=2").Contains("\"RadiusWear\":[-0.02]")));
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Success")));

        // The request log is taken before typing non-numeric text; an unchanged log after
        // Settle(1) shows that the invalid entry sent no write.
        var writes = TestApp.Ask("sim/requests?route=SetToolCompWD");
        phone.Execute($"type {OnRow(screen, 2, 3)} abc");
        phone.Settle(1);
        Assert.Equal(writes, TestApp.Ask("sim/requests?route=SetToolCompWD"));
    }

    [Fact]
    public void PagingStopsAtTheCountAndSearchLoadsUpToTheNumber()
    {
        var phone = OpenToolOffset();
        var viewModel = ViewModel(phone);
        phone.Execute("type Search 500");
        phone.Execute("type Search abc");
        // Neither 500 nor abc may load more rows, so the table keeps its first 20.
        Assert.Equal(20, phone.Invoke(() => viewModel.ToolOffsetTable.Count));

        phone.Execute("type Search 45");
        // Three blocks of 20 are needed to cover row 45, which gives 60 rows, and only row 45 is
        // selected.
        Assert.True(phone.WaitFor(() => viewModel.ToolOffsetTable.Count == 60));
        Assert.Equal(new[] { 45 }, phone.Invoke(() => viewModel.ToolOffsetTable.Where(r => r.IsSelected).Select(r => r.ToolNumber).ToArray()));

        for (int i = 0; i < 12; i++)
        {
            phone.Execute("scroll List");
        }
        // 200 is where paging stops, so one more scroll must add nothing.
        Assert.True(phone.WaitFor(() => viewModel.ToolOffsetTable.Count == 200));
        phone.Execute("scroll List");
        Assert.Equal(200, phone.Invoke(() => viewModel.ToolOffsetTable.Count));
    }

    [Fact]
    public void ARefusedWriteToastsFailShowsTheControllersValueAndIsNotWrittenLater()
    {
        // Tool 4 is seeded before the page opens, and its entries must show exactly the seeded
        // values.
        TestApp.Ask("SetToolCompL?no=4&value=3.9375");
        TestApp.Ask("SetToolCompWL?no=4&value=0.0004");
        TestApp.Ask("sim/unit?value=1");
        try
        {
            var phone = OpenToolOffset();
            var screen = phone.Screen();
            Assert.Contains($"{OnRow(screen, 4, 2)}. Entry: 3.9375", screen);
            Assert.Contains($"{OnRow(screen, 4, 3)}. Entry: 0.0004", screen);

            // With protection on, the write of 0.777 is refused: the page shows Fail and puts back
            // the controller's 0.0000 instead of the typed text.
            TestApp.Ask("sim/protect?on=true");
            var wear = OnRow(screen, 3, 3);
            phone.Execute($"type {wear} 0.777");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("Fail")));
            Assert.True(phone.WaitFor(() => phone.Screen().Contains($"{wear}. Entry: 0.0000")), phone.Screen());

            TestApp.Ask("sim/protect?on=false");
            // Once protection is lifted, tapping row 3 must not resend the refused value, so the
            // SetToolCompWL log stays the same.
            var writes = TestApp.Ask("sim/requests?route=SetToolCompWL");
            phone.Execute($"tap {OnRow(screen, 3, 1)}");
            phone.Settle(1);
            Assert.Equal(writes, TestApp.Ask("sim/requests?route=SetToolCompWL"));
        }
        finally
        {
            // Runs even when an assert fails, because every later test shares the controller
            // process.
            TestApp.Ask("sim/protect?on=false");
            TestApp.Ask("sim/unit?value=0");
        }
    }
}
