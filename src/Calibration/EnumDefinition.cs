
/*
 * Groups the calibration enums for axes, measuring styles, handle states and corner positions;
 * only MeasureStyle is public, the rest are internal, and all take implicit values from zero.
 */
namespace PrideTro.Calibration
{
    enum Axis
    {
        X,
        Y,
        Z
    }

    public enum MeasureStyle
    {
        X_Center,
        Y_Center,
        XY_CircleCenter,
        X_Angle,
        XY_Center_XAngle,
        XY_Center,
        Corner_Outside,
        Corner_Inside,
        Corner_XAngle,
        RECTCorner_XAngle,
        Z_Position
    }

    enum HandleStatus
    {
        None,
        Input,
        Clear
    }

    enum CornerStyle
    {
        BottomLeftCorner,
        BottomRightCorner,
        TopRightCorner,
        TopLeftCorner
    }
}
