/*
 * Checks which page the app opens on and how the database saves and deletes machines.
 * TestApp.Start clears and refills the stored machines each time, so the first start has none and
 * the second has exactly one.
 */
using PrideTro;
using PrideTro.Models;

namespace Tests;

public class StartTests
{
    [Fact]
    public void StartsOnLoadingPageWithNoMachineAndOnHomeWithOne()
    {
        var empty = TestApp.Start();
        Assert.Equal("LoadingPage", empty.CurrentPage.GetType().Name);
        Assert.Contains("[Add machine]", empty.Screen());

        var one = TestApp.Start(TestApp.Machine("Lathe 7"));
        Assert.Equal("HomePage", one.CurrentPage.GetType().Name);
        var flyout = one.Execute("flyout");
        Assert.Contains("Lathe 7", flyout);
        Assert.Contains("[Edit]", flyout);
        Assert.Contains("[Delete]", flyout);
        Assert.Contains("[Select]", flyout);
    }

    [Fact]
    public void DatabaseReplacesAMachineWithTheSameMacAddressAndDeletesIt()
    {
        TestApp.Start();
        var first = TestApp.Machine("Old name");
        App.Database.SaveMachineAsync(first).Wait();
        // A save with an existing MacAddress replaces that row, so three saves with two distinct
        // addresses leave a count of 2.
        App.Database.SaveMachineAsync(new MachineModel { Name = "New name", IP = "127.0.0.2", MacAddress = first.MacAddress }).Wait();
        App.Database.SaveMachineAsync(new MachineModel { Name = "Other", IP = "127.0.0.3", MacAddress = "1:2:3:4:5:6" }).Wait();

        var stored = App.Database.GetMachinesAsync().Result;
        Assert.Equal(2, stored.Count);
        Assert.Equal("New name", stored.Single(m => m.MacAddress == first.MacAddress).Name);

        // The object passed here still holds the old name, so the row is found by its MacAddress.
        App.Database.DeleteMachineAsync(first).Wait();
        Assert.Equal(new[] { "Other" }, App.Database.GetMachinesAsync().Result.Select(m => m.Name));
    }
}
