using PrideTro.Ccd.ViewModels;

namespace Tests;

public class CcdAndPanelTests
{
    /// <summary>
    /// Once on the home page, the request count of the route must not grow over a second 3-second
    /// wait.
    /// </summary>
    private static void AssertPollingStops(Host.Phone phone, string route)
    {
        phone.Execute("go //HomePage");
        phone.Settle(3);
        var before = TestApp.Ask($"sim/requests?route={route}");
        phone.Settle(3);
        Assert.Equal(before, TestApp.Ask($"sim/requests?route={route}"));
    }

    [Fact]
    public void CameraFramesArriveAndItsButtonsMoveAndZoomIt()
    {
        var phone = TestApp.Start(TestApp.Machine());
        phone.Execute("go CcdPage");
        var viewModel = phone.Invoke(() => (CcdPageViewModel)phone.Shell.CurrentPage.BindingContext);
        Assert.True(phone.WaitFor(() => viewModel.CcdImage != null && (viewModel.ImageVisible || viewModel.ImageVisible2)));

        var moves = TestApp.Ask("sim/camera");
        phone.Execute("tap Zoom in");
        phone.Execute("tap Right");
        phone.Execute("tap Home");
        Assert.True(phone.WaitFor(() => TestApp.Ask("sim/camera").Contains("\"tele\",\"right\",\"home\"]")), moves);

        AssertPollingStops(phone, "GetCcdImage");
    }

    [Fact]
    public void ASwitchedPanelBitShowsOnItsIndicator()
    {
        var phone = TestApp.Open("VirtualPanelPage", "OilMist_G.png");

        TestApp.Ask("sim/panel?route=GetOilMist&on=true");
        try
        {
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("OilMist.png") && !phone.Screen().Contains("OilMist_G.png")));
        }
        finally
        {
            // The bit is switched off in finally, so later tests see the panel off.
            TestApp.Ask("sim/panel?route=GetOilMist&on=false");
        }
        AssertPollingStops(phone, "GetVirtualPanelStatus");
    }
}
