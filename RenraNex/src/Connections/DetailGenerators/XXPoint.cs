/*
 * Enumerates the named XX points: four same-end overlap combinations, two different-end points,
 * three axis-end points, and overlap start and end points, both plain and at the left and right
 * levels.
 */
namespace RenraNex.Connections.DetailGenerators
{
    /// <summary>
    /// The members have no explicit numbers, so inserting or reordering a member shifts the integer
    /// values of every member after it.
    /// </summary>
    public enum XXPoint
    {
        #region Overlap between same-end points0
        LeftLeft,
        LeftRight,
        RightLeft,
        RightRight,
        #endregion

        #region Overlap between different-end points0
        LeftEnd,
        RightEnd,
        #endregion

        #region Axis overlap
        AxisEndLeft,
        AxisEndCenter,
        AxisEndRight,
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
        OverlapEndRight
        #endregion
    }
}
