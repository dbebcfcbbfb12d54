namespace Tests;

public class KeyboardAndCalculatorTests
{
    /// <summary>The number of a key on the screen (a key's text may be a digit, which "tap" reads as a number).</summary>
    private static string Key(string screen, string text) =>
        screen.Split('\n').First(l => l.EndsWith($". [{text}]")).Split('.')[0];

    [Fact]
    public void TappedKeysArriveInOrderAndThreeSymbolsGoAsShortcuts()
    {
        var phone = TestApp.Open("KeyboardPage", "[EOB]");

        foreach (var key in new[] { "G", "0", "1", "Enter", "EOB", "#", "ABC/123", "Caps", "a", "+", "&", "(" })
        {
            phone.Execute("tap " + Key(phone.Screen(), key));
        }
        phone.Settle(1);
        var keys = TestApp.Ask("sim/keys");
        // EndsWith is used because sim/keys also holds keys from earlier tests. ABC/123 and Caps
        // send nothing, EOB goes as symbol ";", and #, + and & go as shortcut 16 with a key code.
        Assert.EndsWith("\"alphabet G\",\"symbol 0\",\"symbol 1\",\"control 13\",\"symbol ;\",\"shortcut 16,51\",\"alphabet a\",\"shortcut 16,187\",\"shortcut 16,55\",\"symbol (\"]}", keys);
    }

    [Fact]
    public void TheCalculatorGivesSpeedAndFeedAndNothingForAnEmptyInput()
    {
        var phone = TestApp.Start();
        phone.Execute("tap Machining calculator");
        phone.Execute("type 4 120");
        phone.Execute("type 6 10");
        phone.Execute("type 8 0.05");
        var screen = phone.Execute("type 10 4");
        // Entries 4, 6, 8 and 10 get 120, 10, 0.05 and 4. The results match 120·1000/(π·10) ≈
        // 3819.7, shown as 3820, and 3820 × 0.05 × 4 = 764.
        Assert.Contains("12. 3820\n13. Table feed (mm/min)\n14. 764", screen);

        // A space in entry 6 leaves both result lines empty.
        screen = phone.Execute("type 6  ");
        Assert.Contains("11. Spindle speed (rpm)\n12. Table feed (mm/min)\n", screen);
    }
}
