/*
 * Builds a closed four-sided outline linking a standoff base line to the member axis, drawn in the
 * location plane of the operation. It is constructed with the member, the base line and an angle,
 * and Compute must run before Get3dCurves, since the base class reads Curves. The angle is stored
 * but Compute does not read it.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Markup;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.Operations.RibOperations
{
    public class RibStandoff : RibOperation
    {
        #region Private

        Member _member;
        Line _standoffBottom;
        double _angle;

        #endregion

        public RibStandoff(Member member, double location, Line standoffBottom, double angle)
        {
            Name = "Standoff";
            RibOperationType = RibOperationType.Addition;
            Location = location;
            _member = member;
            _standoffBottom = standoffBottom;
            _angle = angle;
        }

        internal override void Compute()
        {
            // Build Outline
            Curves = new List<Curve>();

            var memberCurve = _member.Axis;
            var startPoint = _standoffBottom.Start.Duplicate();
            var endPoint = _standoffBottom.End.Duplicate();
            // The outline runs from the base line's start to its end, then to an axis point 0.1 in
            // parameter past the end's projection, back along the axis to 0.1 before the start's
            // projection, and then closes at the start.
            var startPoint2d = memberCurve.PointAtParameter(memberCurve.ParameterAtPoint(endPoint.Duplicate()) + 0.1);
            var endPoint2d =  memberCurve.PointAtParameter(memberCurve.ParameterAtPoint(startPoint.Duplicate()) - 0.1);

            var plane = GetLocationPlane(_member);
           
            var points = new List<Triple>() 
            {
                startPoint,
                endPoint,
                startPoint2d,
                endPoint2d,
                startPoint
            };
            var localPoints = new List<Triple>();
            foreach (var p in points)
            {
                var localP = plane.GetRelativeCoordinatesOf(p);
                // Flattened to the plane so the polyline is purely local; Get3dCurves later lifts
                // it back to 3D.
                localP.Z = 0;
                localPoints.Add(localP);
            }

            var localPolyline = new Polyline(localPoints);
            Curves.Add(localPolyline);
        }
    }
}
