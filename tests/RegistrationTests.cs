/*
 * Drives the registration screen through Host.Phone commands and checks what reaches App.Database
 * and App state. Register taps Add machine, types the name into element 2 and the code into
 * element 4, then taps OK and returns the resulting screen. TestApp.Start deletes every stored
 * machine first, so an empty database afterwards means this test saved nothing.
 */
using PrideTro;

namespace Tests;

public class RegistrationTests
{
    /// <summary>
    /// Element numbers 2 and 4 are the numbers Execute uses for entries on the current screen, so a
    /// change to that screen's layout affects every caller.
    /// </summary>
    private static string Register(Host.Phone phone, string name, string code)
    {
        phone.Execute("tap Add machine");
        phone.Execute($"type 2 {name}");
        phone.Execute($"type 4 {code}");
        return phone.Execute("tap OK");
    }

    [Fact]
    public void RegisteringAMachineStoresItAndSelectsIt()
    {
        var phone = TestApp.Start();
        Register(phone, "Mill+1", TestApp.MatchCode);

        // Saving runs asynchronously, so WaitFor polls until both the page is HomePage and a
        // current machine is set; either one alone could become true first.
        Assert.True(phone.WaitFor(() => phone.Shell.CurrentPage is HomePage && ((App)Application.Current).CurrentMachine != null));
        var stored = Assert.Single(App.Database.GetMachinesAsync().Result);
        Assert.Equal(("Mill+1", "127.0.0.1", "0:1A:2B:3C:4D:5E"), (stored.Name, stored.IP, stored.MacAddress));
        Assert.Contains("Home - Mill+1", phone.Screen());
    }

    [Theory]
    [InlineData("fwAAAQAaKz")]      // decodes to fewer than 10 bytes
    [InlineData("fwAAAQAaKzx!Xg")]  // not Base64
    [InlineData("fwAAAgAaKzxNXg")]  // 127.0.0.2: no controller answers AddPhone
    public void ACodeThatDoesNotLeadToAControllerShowsFailAndSavesNothing(string code)
    {
        var phone = TestApp.Start();
        Register(phone, "Mill1", code);

        // All three codes must end the same way, whether the failure comes from decoding or from
        // the AddPhone call.
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Fail")));
        Assert.Empty(App.Database.GetMachinesAsync().Result);
    }

    [Fact]
    public void TestModeEntersHomeWithoutSaving()
    {
        var phone = TestApp.Start();
        // TestApp.Start resets App.TestMode to false, so the true value checked below can only
        // come from this registration.
        Register(phone, "testmode", "TestMode");

        Assert.True(phone.WaitFor(() => phone.Shell.CurrentPage is HomePage));
        Assert.True(App.TestMode);
        Assert.Empty(App.Database.GetMachinesAsync().Result);
    }

    [Fact]
    public void ScannedCodeReturnsToRegistrationWithTheNameKept()
    {
        var phone = TestApp.Start();
        phone.Execute("tap Add machine");
        phone.Execute("type 2 A&B+C");
        phone.Execute("tap Scan");
        // Both values hold +, and the name also holds &, characters with meaning in URL query
        // strings; the two Entry lines show they come back unchanged from the scan page.
        var screen = phone.Execute("scan fw+AAQAaKz/NXg");

        Assert.Contains("Entry: A&B+C", screen);
        Assert.Contains("Entry: fw+AAQAaKz/NXg", screen);
    }
}
