/*
 * Calls INcLinkerWebApi directly, without the app. Client reads TestApp.Controller, which makes
 * TestApp's static constructor run first; that constructor starts the controller process and sets
 * the factory's Port.
 */
using PrideTro;

namespace Tests;

public class WebApiTests
{
    private static INcLinkerWebApi Client()
    {
        _ = TestApp.Controller;
        var client = NcLinkerWebApiFactory.CreateInstance();
        client.IP = "127.0.0.1";
        return client;
    }

    [Fact]
    public void GetterAndSetterRoundTripThroughTheController()
    {
        var client = Client();
        Assert.Equal(0, client.SetToolCompWL(7, -0.125).Result.State);
        var block = client.GetToolOffsetData(6, 8).Result;
        Assert.Equal(0, block.State);
        // Reading tools 6 to 8 gives three values, and the -0.125 written to tool 7 sits in the
        // middle.
        Assert.Equal(new[] { 0.0, -0.125, 0.0 }, block.Values.LengthWear);

        var positions = client.GetMchLoc().Result;
        Assert.Equal(new[] { "X", "Y", "Z", "A", "B" }, positions.Values.Keys);
    }

    [Fact]
    public void RefusedRequestsAndClosedPortsGiveANonZeroStateWithoutThrowing()
    {
        var client = Client();
        var refused = client.SetToolCompD(9999, 1).Result;
        Assert.NotEqual(0, refused.State);

        // Nothing answers on port 1, yet the call returns a non-zero State with null Values
        // instead of throwing.
        client.Port = "1";
        var closed = client.GetMchLoc().Result;
        Assert.NotEqual(0, closed.State);
        Assert.Null(closed.Values);
    }
}
