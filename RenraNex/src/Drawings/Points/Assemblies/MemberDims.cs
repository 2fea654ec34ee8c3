/*
 * Produces dimension points for a planar assembly, one for each member segment that runs
 * perpendicular to DimDirection, placed along a line beside the assembly's bounding box.
 * GetDimLocations takes each such segment's justified plane at mid-length, intersects it with the
 * view plane and records the position along DimDirection. GetDimAxis places the dimension line,
 * and CreatePoints moves each position onto it. An assembly that is not planar yields no points.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Assemblies;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Drawings.Points.Assemblies
{
    public class MemberDims :  PointGenerator<IAssembly>
    {
        public Vector2d DimDirection { get; set; }
        public XJustification XDimJustification { get; set; } = XJustification.Center;
        public YJustification YDimJustification { get; set; } = YJustification.Middle;
        /// <summary>
        /// Justification chooses where the line sits within the box's V range, using 1 minus this
        /// fraction; Offset then moves it back along the box's Y axis.
        /// </summary>
        public double Justification { get; set; }
        public double Offset { get; set; }

        public MemberDims(Vector2d dimDirection)
        {
            DimDirection = dimDirection;
        }
        public override List<Point2d> GetPoints(IAssembly item, ViewSettings view)
        {
            if(item is not IPlanarAssembly planarAssembly)
                return [];

            var locations = GetDimLocations(planarAssembly, view);
            var dimAxis = GetDimAxis(item, view);
            return CreatePoints(dimAxis, locations);
        }
        private List<Point2d> CreatePoints(Ray2d dimRay, IEnumerable<double> locations)
        {
            var originRay = new Ray2d(Point2d.Origin, dimRay.Direction);
            // Each location is a parameter along DimDirection measured from the origin. The point
            // at that parameter on a ray through the origin is mapped onto the dimension ray
            // through its parameter there, so the points land on the line.
            return [ .. locations.Select(l => dimRay.PointAtParameter(dimRay.ParameterAtPoint(originRay.PointAtParameter(l))))];
        }
        private Ray2d GetDimAxis(IAssembly item, ViewSettings view)
        {
            var bbox = Rectangle2d.CreateBoundingRectangle([item], view.Plane, DimDirection.To3d(view.Plane));
            // Example: Justification 0 remaps parameter 1, the far end of the V range, while
            // Justification 1 remaps parameter 0.
            return new (bbox.GetPoint(bbox.U.Min, bbox.V.RemapParameterToValue(1-Justification)) - bbox.YAxis*Offset, DimDirection);
        }
        private List<double> GetDimLocations(IPlanarAssembly item,ViewSettings view)
        {
            List<double> locations = [];
            var normal3d = DimDirection.GetNormal().To3d(item.Plane);
            foreach (var member in item.GetMembers())
            {
                // Only segments parallel or antiparallel to the normal of DimDirection, within
                // 0.001, are measured; these are the segments that cross the dimension line at
                // right angles.
                foreach (var segment in member.Axis.Segments.Where(s => Math.Abs(Math.Abs(s.Direction.Normalized().Dot(normal3d))-1)<0.001))
                {
                    var normal = segment.Normal.To2d(view.Plane);
                    // A segment whose normal projects to almost nothing points straight out of the
                    // view, so it has no in-view orientation to choose a justification from.
                    if (normal.Length < 0.01)
                        continue;
                    var parm = segment.Domain.RemapParameterToValue(0.5);
                    var dot = Math.Abs(DimDirection.Dot(normal.Normalized()));
                    Plane oPlane=null;
                    // A normal along DimDirection selects the Y justification plane, and a normal
                    // across it selects the X plane. A normal more than 0.1 away from both leaves
                    // oPlane null, and the segment is skipped.
                    if (Math.Abs(dot - 1) < 0.1)
                    {
                        oPlane = member.GetPlane(YDimJustification, parm);
                    }
                    if(Math.Abs(dot-0)<0.1)
                    {
                        oPlane = member.GetPlane(XDimJustification, parm);
                    }
                    if(oPlane is not null && PlanePlane.Intersect(view.Plane, oPlane, out var curve) && curve is not null)
                    {
                        // The midpoint of the intersection gives one point, and its parameter
                        // along DimDirection becomes the location.
                        var pt = curve.PointAtParameter(0.5).To2d(view.Plane);
                        locations.Add(DimDirection.ParameterOf(pt));
                    }
                }
            }
            return locations;
        }
    }
}
