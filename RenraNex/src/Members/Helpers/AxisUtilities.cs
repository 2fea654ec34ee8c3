using STUDIO.Core.Geometry;

namespace RenraNex.Members.Helpers
{
    /// <summary>
    /// The AxisUtilities class consists of static methods for operations related to a <see cref="Member"/>.
    /// </summary>
    public static class AxisUtilities
    {
        /// <summary>
        /// Calculates the x-axis plane for a <see cref="Member"/>'s <see cref="ISegmentedAxis{T}"/> 
        ///  excluding start deviations, lean, and offsets.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="xJustification">The correlation justification of the plane to the member.</param>
        /// <param name="parameter">The normalized parameter along the member to place the plane.</param>
        /// <returns>The plane.</returns>
        public static Plane GetXPlane(Member member, XJustification xJustification, double parameter)
        {
            // Uses the normal at the same parameter, so the plane follows a segmented axis that
            // changes normal along its length.
            return GetXPlane(member.Axis, member.Axis.NormalAt(parameter), member.MemberType, parameter,
                member.XJustification, xJustification);
        }

        /// <summary>
        /// Calculates the x-axis plane for a <see cref="Member"/>'s <see cref="ISegmentedAxis{T}"/> 
        ///  excluding start deviations, lean, and offsets.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="justification">The correlation justification of the plane to the member.</param>
        /// <param name="parameter">The normalized parameter along the member to place the plane.</param>
        /// <returns>The plane.</returns>
        public static Plane GetXPlane(Member member, double justification, double parameter)
        {
            return GetXPlane(member.Axis, member.Axis.NormalAt(parameter), member.MemberType, parameter, 
                member.XJustification, justification);
        }

        /// <summary>
        /// Calculates the x-axis plane for a <see cref="IMemberAxis"/> and <see cref="Vector3d"/> normal.  
        /// </summary>
        /// <param name="axis">The member axis.</param>
        /// <param name="normal">The normal vector.</param>
        /// <param name="memberType">The member type.</param>
        /// <param name="parameter">The parameter along the axis the x-plane is needed.</param>
        /// <param name="memberJustification">The justification of the member's xJustification.</param>
        /// <param name="planeJustification">The justification of the plane's x.</param>
        /// <returns>The plane.</returns>
        public static Plane GetXPlane(IMemberAxis axis, Vector3d normal, IMemberType memberType, double parameter,
            XJustification memberJustification, double planeJustification)
        {
            // The plane holds the axis direction and the normal, and is shifted sideways along
            // direction cross normal.
            var dir = axis.DirectionAtParameter(parameter);
            var ydir = normal;
            var xdir = dir.Cross(ydir);

            // Justification enum values are halved into fractions of width, so the offset is the
            // difference between the two justifications times the width.
            var memberx = (double)memberJustification / 2;
            // E.g. member justification 0, plane justification 2, width 90: (1 - 0) * 90 = 90
            // along x.
            var planex = (planeJustification - memberx) * memberType.Width;
            var origin = axis.PointAtParameter(parameter) + xdir * planex;

            return new Plane(origin, dir, ydir);
        }

        /// <summary>
        /// Calculates the x-axis plane for a given <see cref="IMemberAxis"/> with the plane's justification given as an <see cref="XJustification"/>.
        /// </summary>
        /// <param name="axis">The member axis.</param>
        /// <param name="normal">The normal vector.</param>
        /// <param name="memberType">The member type.</param>
        /// <param name="parameter">The parameter along the axis the x-plane is needed.</param>
        /// <param name="memberJustification">The justification of the member's xJustification.</param>
        /// <param name="planeJustification">The justification of the plane's x.</param>
        /// <returns>The plane.</returns>
        public static Plane GetXPlane(IMemberAxis axis, Vector3d normal, IMemberType memberType, double parameter,
            XJustification memberJustification, XJustification planeJustification)
        {
            // The plane enum uses the same halving as the member justification so both sit on one
            // scale.
            var planex = (double)planeJustification / 2;
            return GetXPlane(axis, normal, memberType, parameter, memberJustification, planex);
        }


        /// <summary>
        /// Calculates the y-axis plane for a <see cref="Member"/>'s <see cref="ISegmentedAxis{T}"/> 
        ///  excluding start deviations, lean, and offsets.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="yJustification">The correlation justification of the plane to the member.</param>
        /// <param name="parameter">The normalized parameter along the member to place the plane.</param>
        /// <returns>The plane.</returns>
        public static Plane GetYPlane(Member member, YJustification yJustification, double parameter)
        {
            return GetYPlane(member.Axis, member.Axis.NormalAt(parameter), member.MemberType, parameter,
                member.YJustification, yJustification);
        }

        /// <summary>
        /// Calculates the y-axis plane for a <see cref="Member"/>'s <see cref="ISegmentedAxis{T}"/> 
        ///  excluding start deviations, lean, and offsets.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="justification">The correlation justification of the plane to the member.</param>
        /// <param name="parameter">The normalized parameter along the member to place the plane.</param>
        /// <returns>The plane.</returns>
        public static Plane GetYPlane(Member member, double justification, double parameter)
        {
            return GetYPlane(member.Axis, member.Axis.NormalAt(parameter), member.MemberType, parameter,
                member.YJustification, justification);
        }

        /// <summary>
        /// Calculates the y-axis plane for a <see cref="IMemberAxis"/> and normal.  
        /// </summary>
        /// <param name="axis">The member axis.</param>
        /// <param name="normal">The normal vector.</param>
        /// <param name="memberType">The member type.</param>
        /// <param name="parameter">The parameter along the axis the y-plane is needed.</param>
        /// <param name="memberJustification">The justification of the member's yJustification.</param>
        /// <param name="planeJustification">The justification of the plane's y.</param>
        /// <returns>The plane.</returns>
        public static Plane GetYPlane(IMemberAxis axis, Vector3d normal, IMemberType memberType, double parameter,
            YJustification memberJustification, double planeJustification)
        {
            // The y-plane spans x and the axis direction, and is shifted along the normal.
            var dir = axis.DirectionAtParameter(parameter);
            var ydir = normal;
            var xdir = dir.Cross(ydir);

            var membery = (double)memberJustification / 2;
            // E.g. member justification -2, plane justification 0, height 150: (0 - (-1)) * 150 =
            // 150 along the normal.
            var planey = (planeJustification - membery) * memberType.Height;
            var origin = axis.PointAtParameter(parameter) + ydir * planey;

            return new Plane(origin, xdir, dir);
        }

        /// <summary>
        /// Calculates the y-axis plane for a given <see cref="IMemberAxis"/> with the plane's justification given as a <see cref="YJustification"/>.
        /// </summary>
        /// <param name="axis">The member axis.</param>
        /// <param name="normal">The normal vector.</param>
        /// <param name="memberType">The member type.</param>
        /// <param name="parameter">The parameter along the axis the y-plane is needed.</param>
        /// <param name="memberJustification">The justification of the member's yJustification.</param>
        /// <param name="planeJustification">The justification of the plane's y.</param>
        /// <returns>The plane.</returns>
        public static Plane GetYPlane(IMemberAxis axis, Vector3d normal, IMemberType memberType, double parameter,
            YJustification memberJustification, YJustification planeJustification)
        {
            var planey = (double)planeJustification / 2;
            return GetYPlane(axis, normal, memberType, parameter, memberJustification, planey);
        }
    }
}
