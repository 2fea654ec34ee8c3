/*
 * Enumerates the named YY points: four pairings of Bottom and Top, the single MiddleMiddle point,
 * three axis-end points, and the overlap start and end.
 */
namespace RenraNex.Connections.DetailGenerators
{
    public enum YYPoint
    {
        #region Different-way points
        BottomTop,
        BottomBottom,
        TopTop,
        TopBottom,
        #endregion

        #region Same-way point
        MiddleMiddle,
        #endregion

        #region Axis Overlaps
        AxisEndBottom,
        AxisEndMiddle,
        AxisEndTop,
        #endregion

        #region Actual overlaps
        OverlapStart,
        OverlapEnd
        #endregion
    }
}
