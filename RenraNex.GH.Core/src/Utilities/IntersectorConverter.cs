using Grasshopper.Kernel.Types;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Core.Utilities
{
    public static class IntersectorConverter
    {
        public static bool TryConvert(object geo, out IMemberIntersector intersector)
        {
            // Uses the active project's distance tolerance, so a project must be active before
            // this overload is called.
            return TryConvert(geo, RenraNexProject.ActiveProject.DistanceTolerance, out intersector);
        }

        /// <summary>
        /// Maps Grasshopper point, curve, line and plane goo to a member intersector; anything
        /// else, including null, returns false with a null intersector.
        /// </summary>
        public static bool TryConvert(object geo, double tolerance, out IMemberIntersector intersector)
        {
            intersector = null;

            if (geo == null)
                return false;

            if (geo is GH_Point point)
            {
                intersector = new PointMemberIntersector(point.Value.ToStudioPoint3d());
                return true;
            }
            if (geo is GH_Curve curve)
            {
                intersector = new CurveMemberIntersector(curve.Value.ToStudioCurve());
                return true;
            }
            // A line is wrapped as a curve intersector, so lines and curves cut members the same
            // way.
            if (geo is GH_Line line)
            {
                intersector = new CurveMemberIntersector(line.Value.ToStudioLine());
                return true;
            }
            if (geo is GH_Plane plane)
            {
                intersector = new PlaneMemberIntersector(plane.Value.ToStudioPlane());
                return true;
            }

            return false;
        }
    }
}
