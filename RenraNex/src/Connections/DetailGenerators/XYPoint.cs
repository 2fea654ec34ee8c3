/*
 * Enumerates the named XY points: nine web points pairing Left, Center or Right with Bottom,
 * Middle or Top, and six axis-end projections. It also lists overlap start and end points, both
 * plain and at the left, right, bottom and top levels.
 */
namespace RenraNex.Connections.DetailGenerators
{
    /// <summary>
    /// Values are implicit and run from zero in declaration order, so LeftBottom is the default.
    /// </summary>
    public enum XYPoint
    {
        #region Web points
        LeftBottom,
        LeftMiddle,
        LeftTop,
        CenterBottom,
        CenterMiddle,
        CenterTop,
        RightBottom,
        RightMiddle,
        RightTop,
        #endregion

        #region Axis projection
        AxisEndLeft,
        AxisEndCenter,
        AxisEndRight,
        AxisEndBottom,
        AxisEndMiddle,
        AxisEndTop,
        #endregion

        #region Actual overlap
        OverlapStart,
        OverlapEnd,
        #endregion

        #region Left level
        OverlapStartLeft,
        OverlapEndLeft,
        #endregion

        #region Right level
        OverlapStartRight,
        OverlapEndRight,
        #endregion

        #region Bottom level
        OverlapStartBottom,
        OverlapEndBottom,
        #endregion

        #region Top level
        OverlapStartTop,
        OverlapEndTop
        #endregion
    }
}
