/*
 * Names reference points on two members meeting in a plane. StudInPlaneAxisAdjuster uses
 * BottomBottom and TopTop for right-angle joints and MiddleMiddle for other angles.
 */
using STUDIO.Core;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Members;
using RenraNex.Connections.StudInPlane;
using STUDIO.Core.Serialization;
using RenraNex.Machines;
using Point = STUDIO.Core.Geometry.Point3d;
using Vector = STUDIO.Core.Geometry.Vector3d;
using Line = STUDIO.Core.Geometry.Line;

namespace RenraNex.Connections.Types
{
    /// <summary>
    /// Point names are read by GetPointAt in InPlaneNormalConnectionType.
    /// </summary>
    public enum YYPoint
    {
        BottomTop,
        BottomBottom,
        TopTop,
        TopBottom,
        MiddleMiddle,
        OverlapStart,
        OverlapEnd,
        AxisEndBottom,
        AxisEndMiddle,
        AxisEndTop
    }

    public enum XXPoint
    {
        LeftLeft,
        LeftRight,
        RightLeft,
        RightRight,
        OverlapStart,
        OverlapEnd,
        AxisEnd
    }

}
