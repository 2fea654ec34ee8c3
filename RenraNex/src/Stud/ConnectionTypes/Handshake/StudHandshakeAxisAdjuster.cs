/*
 * Sets how far a member's axis extends at a handshake connection, for pairs that pass the
 * IsTerminal condition. It takes two left points and two right points from XXPointHelper and
 * projects them onto the extension ray. The smaller of the two groups' largest parameters becomes
 * the extension, which is written to the start or the end depending on which end meets the
 * connection.
 */
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Stud.ConnectionTypes.Shared;
using RenraNex.Connections;

namespace RenraNex.Stud.ConnectionTypes.Handshake
{
    [Serializable]
    [JsonDerivedType(typeof(StudHandshakeAxisAdjuster),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Handshake.StudHandshakeAxisAdjuster")]
    public class StudHandshakeAxisAdjuster : AxisAdjuster, IStudHandshakeAxisAdjuster
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        // Overridden properties
        public override ICondition<MemberConnectionPair> Condition { get; set; } = new IsTerminal();


        // Methods

        public override void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension)
        {
            // This relies on RenraNexProject.ActiveProject being set; its distance tolerance is
            // passed to each point lookup.
            var DistanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            List<Point3d> member1Points = new(2)
            {
                XXPointHelper.GetPointAt(XXPoint.LeftLeft, member, connection, DistanceTolerance),
                XXPointHelper.GetPointAt(XXPoint.LeftRight, member, connection, DistanceTolerance)
            };
            List<Point3d> member2Points = new(2)
            {
                XXPointHelper.GetPointAt(XXPoint.RightRight, member, connection, DistanceTolerance),
                XXPointHelper.GetPointAt(XXPoint.RightLeft, member, connection, DistanceTolerance)
            };

            Line extensionRay = GetExtensionRay(member, connection);
            // For example, left parameters of 30 and 45 and right parameters of 12 and 20 give
            // maximums of 45 and 20, so the extension is 20.
            var extension = Math.Min(
                member1Points.Max(extensionRay.ParameterAtPoint),
                member2Points.Max(extensionRay.ParameterAtPoint));

            // Only one ref value is written; the other keeps whatever the caller passed in.
            if (IsAtStart(member, connection)) { startExtension = extension; }
            else { endExtension = extension; }
        }
        public override void Scale(double factor)
        {
            // The condition is scaled as well as the values held by the base class.
            Condition.Scale(factor);
            base.Scale(factor);
        }
    }
}
