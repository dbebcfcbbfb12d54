using PrideTro.Calibration;

namespace Tests;

/// <summary>
/// XY measure: points are taken with the hand-wheel button at positions set on the controller
/// stand-in, then calculated and written with Yes. The tool diameter is 0 and G54 is zero, so the
/// results are the plain geometry.
/// </summary>
public class CalibrationTests
{
    /// <summary>
    /// The style numbers used below are 1 X centre, 2 Y centre, 3 circle centre, 4 X angle and 7
    /// corner. Each measurement starts from a zero G54 offset and #500 = 0, so a result can only
    /// come from this run.
    /// </summary>
    private static (Host.Phone, XYMeasureViewModel) Measure(int style, params (double X, double Y)[] points)
    {
        TestApp.Ask($"SetMesureStyle?value={style}");
        TestApp.Ask("SetToolDiameter?value=0");
        TestApp.Ask("SetCoordOffset?gn=1&offset=0,0,0,0,0");
        TestApp.Ask("SetCommonV500?no=500&value=0");
        var (phone, viewModel) = OpenXYMeasure();

        for (int i = 0; i < points.Length; i++)
        {
            // With diameter 0 and G54 zero, the X taken for a point equals the machine X it was
            // moved to.
            Assert.Equal(points[i].X, TakePoint(phone, viewModel, i, points[i].X, points[i].Y));
        }
        Assert.True(phone.WaitFor(() => viewModel.IsMeasureFinished));
        phone.Execute("tap Calculate");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("[Yes]")));
        phone.Execute("tap Yes");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Success")));
        return (phone, viewModel);
    }

    private static (Host.Phone, XYMeasureViewModel) OpenXYMeasure()
    {
        var phone = TestApp.Open("CalibrationPage", "[P2]");
        // The XY view model is the binding context of the calibration page's current tab view, and
        // it is read on the UI thread.
        return (phone, phone.Invoke(() => (XYMeasureViewModel)((CalibrationViewModel)phone.Shell.CurrentPage.BindingContext).CurrentView.BindingContext));
    }

    /// <summary>Moves the machine, presses the hand-wheel button and returns the point's X as taken.</summary>
    private static double TakePoint(Host.Phone phone, XYMeasureViewModel viewModel, int point, double x, double y)
    {
        TestApp.Ask($"sim/move?axis=X&value={x}");
        TestApp.Ask($"sim/move?axis=Y&value={y}");
        // The pauses let the app see the new position and then the pressed button before the
        // button is released.
        phone.Settle(1);
        TestApp.Ask("sim/handle?on=true");
        phone.Settle(0.8);
        TestApp.Ask("sim/handle?on=false");
        // A point counts as taken once its progress item turns green.
        Assert.True(phone.WaitFor(() => viewModel.ProgressItems[point].Color == Colors.Green));
        return phone.Invoke(() => viewModel.ProgressItems[point].Values[0]);
    }

    [Fact]
    public void XCenterFromTwoPointsIsWrittenToTheWorkOffset()
    {
        // The centre of X 10 and X 30 is 20. Y is not measured, so it keeps the 0 written by
        // Measure.
        var (phone, viewModel) = Measure(1, (10, 5), (30, 5));
        Assert.Contains("\"X\":\"20.000\",\"Y\":\"0.000\"", TestApp.Ask("GetCoordOffset?gn=1"));
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("20.000")));
        // The next measurement is taken against the offset just written.
        Assert.Equal(10, TakePoint(phone, viewModel, 0, 30, 5));
        TestApp.Ask("SetToolDiameter?value=10");
    }

    [Fact]
    public void AWorkCoordinateThatIsNotListedStillLetsPointsBeTaken()
    {
        // G54.1P49 is not in the page's list of coordinates, so the selected index should come out
        // as −1 rather than a crash.
        TestApp.Ask("SetWorkpieceCoordinate?value=G54.1P49");
        // The phone stand-in logs what would end the app on a phone: an exception on the UI thread.
        var stderr = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            var (phone, viewModel) = OpenXYMeasure();
            Assert.True(phone.WaitFor(() => viewModel.CoordinatePositionSelectedIndex == -1));
            Assert.Equal(10, TakePoint(phone, viewModel, 0, 10, 5));
            Assert.DoesNotContain("[UI thread]", errors.ToString());
        }
        finally
        {
            // The restore happens in finally, so a failed assertion cannot leave stderr captured
            // or the coordinate changed for later tests.
            Console.SetError(stderr);
            TestApp.Ask("SetWorkpieceCoordinate?value=G54");
        }
    }

    [Fact]
    public void YCenterAndCircleCentreWriteOnlyTheirAxes()
    {
        // The centre of Y 10 and Y 30 is 20. X stays at the 0 that Measure wrote first.
        Measure(2, (7, 10), (7, 30));
        Assert.Contains("\"X\":\"0.000\",\"Y\":\"20.000\"", TestApp.Ask("GetCoordOffset?gn=1"));

        // (50, 40) is 10 from each of (60, 40), (50, 50) and (40, 40). That makes it the circle's
        // centre.
        Measure(3, (60, 40), (50, 50), (40, 40));
        Assert.Contains("\"X\":\"50.000\",\"Y\":\"40.000\"", TestApp.Ask("GetCoordOffset?gn=1"));
        TestApp.Ask("SetToolDiameter?value=10");
    }

    [Fact]
    public void XAngleWritesTheAngleVariableAndACornerItsPoint()
    {
        // The line from (0, 0) to (10, 10) rises 10 over 10, which is atan(1) = 45°. The angle
        // goes to #500 with four decimals, and the offset stays 0, 0.
        Measure(4, (0, 0), (10, 10));
        Assert.Contains("\"#500\":\"45.0000\"", TestApp.Ask("GetCommonV500?no=500"));
        Assert.Contains("\"X\":\"0.000\",\"Y\":\"0.000\"", TestApp.Ask("GetCoordOffset?gn=1"));

        // In corner style the offset becomes the second point taken, X 3 Y 4.
        Measure(7, (1, 2), (3, 4));
        Assert.Contains("\"X\":\"3.000\",\"Y\":\"4.000\"", TestApp.Ask("GetCoordOffset?gn=1"));
        TestApp.Ask("SetToolDiameter?value=10");
    }
}

public class ZMeasureTests
{
    private static (Host.Phone, ZMeasureViewModel) OpenZMeasure()
    {
        var phone = TestApp.Open("CalibrationPage", "Z measure");
        phone.Execute("tap Z measure");
        var viewModel = phone.Invoke(() => (ZMeasureViewModel)((CalibrationViewModel)phone.Shell.CurrentPage.BindingContext).CurrentView.BindingContext);
        // Opening is complete only when the setter height and the third machine axis (Z) have
        // values, because the Z point is read from that axis.
        Assert.True(phone.WaitFor(() => viewModel.SetterHeight != null && viewModel.MachineAxes.Count > 2 && viewModel.MachineAxes[2].AxisValue != null));
        return (phone, viewModel);
    }

    [Fact]
    public void TheZPointGivesTheSpindleToolsLengthOffset()
    {
        TestApp.Ask("SetStandardToolLength?value=100");
        TestApp.Ask("SetZAixsSetterHeight?value=-300");
        var (phone, viewModel) = OpenZMeasure();
        TestApp.Ask("sim/move?axis=Z&value=-180");
        phone.Settle(1);
        TestApp.Ask("sim/handle?on=true");
        phone.Settle(0.8);
        TestApp.Ask("sim/handle?on=false");
        // The expected result of 220.000 is −180 − (−300) + 100: the Z point, minus the setter
        // height, plus the standard tool length.
        Assert.True(phone.WaitFor(() => viewModel.ZPoint == -180));

        phone.Execute("tap Calculate");
        Assert.Contains("220.000", phone.Screen());
        phone.Execute("tap Yes");
        Assert.True(phone.WaitFor(() => viewModel.SpindleToolOffset == "220.000"));
        Assert.Contains("220.000", TestApp.Ask("GetToolLengthBySpindleOffset"));
    }

    [Fact]
    public void ASetterHeightThatIsNotANumberIsRefused()
    {
        TestApp.Ask("SetZAixsSetterHeight?value=-300");
        var (phone, viewModel) = OpenZMeasure();
        var screen = phone.Screen();
        // The entry's number is found on the line after the one ending in "Setter height", taking
        // the text before the first dot.
        var entry = screen.Split('\n').SkipWhile(l => !l.EndsWith("Setter height")).Skip(1).First().Split('.')[0];
        phone.Execute($"type {entry} x");
        // A non-numeric entry shows Fail, and the setter height goes back to the stored −300.000
        // on the controller.
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Fail") && viewModel.SetterHeight == "-300.000"));
        Assert.Contains("-300", TestApp.Ask("GetZAixsSetterHeight"));
    }
}
