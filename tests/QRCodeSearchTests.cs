namespace Tests;

public class QRCodeSearchTests
{
    private static Host.Phone OpenSearch() => TestApp.Open("SearchProgramQRCodePage", "[Scan]");

    [Fact]
    public void ScannedCodeFindsProgramsInTheChosenFoldersAndExecutesTheChosenOne()
    {
        var phone = OpenSearch();
        phone.Execute("tap MEM");
        phone.Execute("tap HD");
        phone.Execute("tap Scan");
        var screen = phone.Execute("scan 1234");
        Assert.Contains("O1234_HD", screen);
        // SD was not toggled on, so its match must not appear.
        Assert.DoesNotContain("O1234_SD", screen);

        phone.Execute("tap O1234_HD");
        phone.Execute("tap Execute");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Success")));
        Assert.Contains("\"O\":\"O1234_HD\"", TestApp.Ask("GetCurrentMainPrgInfo"));
    }

    [Fact]
    public void ScanNeedsAFolderAndNoScanRunningAndANewCodeReplacesTheResult()
    {
        var phone = OpenSearch();
        Assert.Contains("[Scan] (disabled)", phone.Screen());
        phone.Execute("tap MEM");
        // A second tap on MEM turns it off again, leaving no folder chosen.
        phone.Execute("tap MEM");
        Assert.Contains("[Scan] (disabled)", phone.Screen());

        phone.Execute("tap USB");
        // While a scan runs, the Scan button is disabled.
        Assert.Contains("[Scan] (disabled)", phone.Execute("tap Scan"));
        Assert.Contains("O9001", phone.Execute("scan 9001"));
        phone.Execute("back");

        phone.Execute("tap Scan");
        var screen = phone.Execute("scan nothing-like-it");
        Assert.Contains("No result", screen);
        Assert.DoesNotContain("O9001", screen);
        // A code with no match clears the earlier result, leaves Execute disabled and ends the
        // search.
        Assert.Contains("[Execute] (disabled)", screen);
        Assert.False(phone.Invoke(() => ((PrideTro.SearchProgramQRCodeViewModel)phone.Shell.CurrentPage.BindingContext).IsSearching));
        phone.Execute("back");

        phone.Execute("tap MEM");
        phone.Execute("tap HD");
        phone.Execute("tap Scan");
        phone.Execute("scan 1234");
        phone.Execute("tap O1234_HD");
        phone.Execute("back");
        phone.Execute("tap Scan");
        // The new scan drops the earlier O1234_HD result and its selection, so Execute runs O2000.
        Assert.DoesNotContain("O1234", phone.Execute("scan O2000"));
        phone.Execute("tap Execute");
        Assert.True(phone.WaitFor(() => TestApp.Ask("GetCurrentMainPrgInfo").Contains("\"O\":\"O2000\"")));
    }

    [Fact]
    public void ARefusedSelectionToastsFail()
    {
        var phone = OpenSearch();
        phone.Execute("tap MEM");
        phone.Execute("tap Scan");
        phone.Execute("scan O2000");
        TestApp.Ask("sim/protect?on=true");
        try
        {
            phone.Execute("tap Execute");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("Fail")));
        }
        finally
        {
            TestApp.Ask("sim/protect?on=false");
        }
    }
}
