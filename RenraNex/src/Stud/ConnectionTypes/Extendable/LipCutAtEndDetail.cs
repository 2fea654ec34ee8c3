/*
 * Adds one lip-cut punch to a stud member near the end that meets the connection. The condition
 * limits it to stud members without an R section. GenerateDetail looks up the LipCut operation on
 * the member's stud machine and skips the member when there is none. Otherwise it places a
 * one-dimensional punch, tagged with the connection id, a quarter of the punch length in from the
 * nearer end.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    [Serializable]
    [JsonDerivedType(typeof(LipCutAtEndDetail),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Extendable.LipCutAtEndDetail")]
    public class LipCutAtEndDetail : ConnectionMemberDetail
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        [JsonIgnore]
        public override ICondition<MemberConnectionPair> Condition { get; set; } = new LipCutAtEndCondition();


        // Methods

        protected override void GenerateDetail(Member member, Connection connection)
        {
            LipCutPunch? op = GetOperationType(member);
            if (op is null) { return; }

            double location = GetOperationLocation(member, connection, op);
            Machine1dPunch punch = new(op, location, OperationSource.Connection, connection.Id);
            member.Operations.Add(punch);
        }

        private double GetOperationLocation(Member member, Connection connection, LipCutPunch punch)
        {
            Point3d connectionPoint = connection.GetConnectionPoint(member.Id);
            // The connection counts as being at the end when its point is no farther from the
            // analytical end than from the start, so a tie picks the end.
            bool isEndConnection = connectionPoint.DistanceTo(member.Axis.Analytical.End) <= connectionPoint.DistanceTo(member.Axis.Analytical.Start);

            // For example, a punch 40 long on a member 2000 long gives an offset of 10 and a
            // parameter of 0.005, so the result is 0.995 at the end or 0.005 at the start.
            double
                offset = 0.25 * punch.Length, // Place 1/4 punch length from end
                offsetAlong = offset / member.Length; // Turn into a parameter we can use for the punch position

            if (isEndConnection) { return 1 - offsetAlong; }
            else { return offsetAlong; }
        }

        private LipCutPunch? GetOperationType(Member member)
        {
            // Gives null when the member type is not a stud type, the type has no machine, or the
            // LipCut operation is not a LipCutPunch; GenerateDetail then adds nothing.
            return (member.MemberType as StudMemberType)?.StudMachine?.GetOperation("LipCut") as LipCutPunch;
        }

        public override void Scale(double factor)
        {
            // The condition is scaled as well as the values held by the base class.
            Condition.Scale(factor);
            base.Scale(factor);
        }
    }
}
