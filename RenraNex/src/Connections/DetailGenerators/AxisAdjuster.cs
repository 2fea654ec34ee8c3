/*
 * Base for details that lengthen a member's axis at a connection. Subclasses compute candidate
 * start and end extensions in GetExtension. GenerateDetail applies only the ones ShouldSet accepts
 * and reparameterizes the member once if either end changed. ExtendTo turns a target point, found
 * through YYPointHelper, into an extension on whichever end of the axis lies nearer the
 * connection.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Conditions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Model;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    [JsonConverter(typeof(DiscriminatedConverter<AxisAdjuster>))]
    public abstract class AxisAdjuster : ConnectionMemberDetail, IAxisAdjuster
    {
        public abstract void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension);

        protected override void GenerateDetail(Member member, Connection connection)
        {
            var startValue = member.Axis.StartExtension;
            var endValue = member.Axis.EndExtension;
            // Both values start as the current extensions, so a subclass that leaves one untouched
            // produces no change at that end.
            GetExtension(member, connection, ref startValue, ref endValue);
            bool gotEdit = false;
            if (ShouldSet(member.Axis.StartExtension, startValue))
            {
                member.Axis.SetStartExtension(startValue);
                gotEdit = true;
            }
            if (ShouldSet(member.Axis.EndExtension,endValue))
            {
                member.Axis.SetEndExtension(endValue);
                gotEdit = true;
            }
            if (gotEdit)
            {
                // Reparameterization runs once, after both ends are updated, and only when
                // something changed.
                member.UpdateParameterization();
            }
        }

        protected virtual bool ShouldSet(double oldExtension, double newExtension)
        {
            // By default an extension only grows, unless the old value is exactly 0. Old 0.5 and
            // new 0.3 is rejected, while old 0 and new -0.2 is accepted.
            if(oldExtension == newExtension)
            {
                return false;
            }
            if (oldExtension == 0)
            {
                return true;
            }
            return newExtension > oldExtension;
        }

        protected virtual bool IsAtStart(Member member, Connection connection)
        {
            Point3d cPoint = connection.GetConnectionPoint(member.Id);
            // If the connection point is equally far from both ends, the result is false and the
            // end is used.
            return 
                cPoint.DistanceTo(member.Axis.End) > cPoint.DistanceTo(member.Axis.Start);
        }

        protected Line GetExtensionRay(Member member, Connection connection)
        {
            Vector3d direction = connection.GetLocalMemberDirection(member.Id);
            // The ray starts at the end of the analytical axis nearer the connection and points
            // outward: along the local direction at the end, reversed at the start.
            if (!IsAtStart(member, connection))
            {
                return new Line(member.Axis.Analytical.End, direction, 1);
            }
            else
            {
                return new Line(member.Axis.Analytical.Start, direction.Reverse(), 1);
            }
        }

        /// <summary>
        /// NOTE: if you use this, note that the parameter for a member axis is NOT unitized, meaning, its not (0,1)
        /// Get the parameter on the axis that is aligned with the Intersection point.
        /// </summary>
        protected void ExtendTo(YYPoint yyPt, double offset, Member member, Connection connection, double tolerance, ref double startExtension, ref double endExtension)
        {
            bool isAtStart = IsAtStart(member, connection);
            Line extensionRay = GetExtensionRay(member, connection);
            // A null point leaves both extensions as they were.
            Point3d? point = YYPointHelper.GetPointAt(yyPt, member, connection, tolerance);
            if (point == null)
            {
                return;
            }
            else
            {
                // The value is the point's parameter on the outward ray plus offset, and it is
                // written only to the end nearer the connection.
                double parameter = extensionRay.ParameterAtPoint(point) + offset;
                if (isAtStart)
                {
                    startExtension = parameter;
                }
                else
                {
                    endExtension = parameter;
                }
            }
        }


    }
}
