using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Conditions.MemberConnection;
using MemberConnection = RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Utility;

namespace RenraNex.Systems.Strut.ConnectionTypes.PlateConnections
{
    /// <summary>
    /// Adjusts strut connections in the plane so member axes
    /// are collinear and the connection is adjacent to both web interiors.
    /// </summary>
    public class StrutPlateConnectionAxisAdjuster : AxisAdjuster, IStrutPlateConnectionAxisAdjuster
    {
        /// <inheritdoc/>
        public override void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension)
        {
            var tol = RenraNexProject.ActiveProject.DistanceTolerance;
            // The left pair takes the LeftLeft and LeftRight points, and the right pair takes
            // RightRight and RightLeft. All four points are sampled with the project distance
            // tolerance.
            var leftPoints = new List<Point3d>(2)
            {
                // extend to inside faces
                XXPointHelper.GetPointAt(XXPoint.LeftLeft, member, connection, tol),
                XXPointHelper.GetPointAt(XXPoint.LeftRight, member, connection, tol)
            };
            var rightPoints = new List<Point3d>(2)
            {
                // extend to inside faces
                XXPointHelper.GetPointAt(XXPoint.RightRight, member, connection, tol),
                XXPointHelper.GetPointAt(XXPoint.RightLeft, member, connection, tol)
            };
            // Each point is converted to a parameter on the member's extension ray, and the
            // smallest of all four is used.
            var ray = GetExtensionRay(member, connection);
            var extension = leftPoints.Min(ray.ParameterAtPoint);
            // Example: left parameters 0.5 and 0.7 and right parameters 0.6 and 0.4 give min(0.5,
            // 0.4) = 0.4.
            extension = Math.Min(extension, rightPoints.Min(ray.ParameterAtPoint));
            // The result replaces, rather than adds to, the incoming start or end extension; the
            // other end's value stays as passed in. No priority check is made, so every member
            // passed in is adjusted.
            if (IsAtStart(member, connection))
            {
                startExtension = extension;
            }
            else
            {
                endExtension = extension;
            }
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            ((IScalable)Condition).Scale(factor);
            // Condition is scaled through the IScalable cast above, which throws
            // InvalidCastException if a replacement Condition does not implement that interface.
            // Base scaling follows.
            base.Scale(factor);
        }

        /// <inheritdoc/>
        public override ICondition<MemberConnection.MemberConnectionPair> Condition { get; set; } = new MemberConnection.IsTerminal();
    }
}
