/*
 * Adds a flange hole-punch operation to a stud member at a connection. GenerateDetail takes the
 * member's first matching setup and looks up its punch type on the member's stud machine. It
 * builds an alignment plane for both members and intersects them with the connection plane. It
 * then shifts that point along the member by the setup's horizontal offset and stores it as a
 * length along the member axis. The other member may have no setup or punch, and its plane then
 * gets zero offsets.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Intersect;
using Point=STUDIO.Core.Geometry.Point3d;
using Vector=STUDIO.Core.Geometry.Vector3d;
using Plane=STUDIO.Core.Geometry.Plane;

namespace RenraNex.Connections.StudInPlane
{
    [System.Serializable]
    [JsonDerivedType(typeof(FlangeConnectionGenerator), "RenraNex.Connections.StudInPlane.FlangeConnectionGenerator")]
    public class FlangeConnectionGenerator : ConnectionMemberDetail
    {
        /// <summary>
        /// Searched in list order, so when several setups pass for a member, the earliest one is
        /// used.
        /// </summary>
        public List<FlangeConnectionSetup> Setups { get; set; }
        [JsonConstructor]
        public FlangeConnectionGenerator(List<FlangeConnectionSetup> setups)
        {
            Setups = setups;
        }

        protected override void GenerateDetail(Member member, Connection connection)
        {
            FlangeConnectionSetup setup = GetSetup(member, connection);
            if (setup == null) return;
            IFlangeHolePunch operationType = GetOperationType(member, setup);
            if (operationType == null) return;
            Member other = connection.GetOtherMember(member);
            // These may be null if the other member is not a matching stud; GetAlignmentPlane
            // tolerates both nulls.
            FlangeConnectionSetup otherSetup = GetSetup(other, connection);
            IFlangeHolePunch otherOperationType = GetOperationType(other, otherSetup);
            double parameter = connection.GetConnectionParameter(member.Id);
            Plane plane = GetAlignmentPlane(member, parameter, operationType, setup);
            double otherParameter = connection.GetConnectionParameter(other.Id);
            Plane otherPlane = GetAlignmentPlane(other, otherParameter, otherOperationType, otherSetup);
            Plane connectionPlane = connection.GetConnectionPlane();
            // The point must lie on all three planes; if they do not meet in a single point, no
            // operation is added.
            bool success = PlanePlanePlane.Intersect(plane, otherPlane, connectionPlane, out Point connectionPoint);
            if (!success || connectionPoint == null) return;
            connectionPoint += connection.GetLocalMemberDirection(member.Id) * setup.HorizontalOffset;
            // The point is converted to a length along this member's axis, which is the coordinate
            // the operation is stored in.
            double operationParameter = member.Axis.ParameterAtPoint(connectionPoint) * member.Axis.Length;
            StudOperation operation = new StudOperation(operationType, operationParameter, OperationSource.Connection, connection.Id);
            member.Operations.Add(operation);
        }

        /// <summary>
        /// Offsets the member's middle plane by the punch offset plus the setup offset, skipping
        /// whichever is null. For example, a punch VerticalOffset of 0.75 and a setup
        /// VerticalOffset of 0.25 give a plane 1.0 from the middle plane.
        /// </summary>
        private Plane GetAlignmentPlane(Member member, double parameter, IFlangeHolePunch operationType, FlangeConnectionSetup setup)
        {
            double alignmentOffset = 0;
            if (operationType != null) alignmentOffset += operationType.VerticalOffset;
            if (setup != null) alignmentOffset += setup.VerticalOffset;
            return member.GetPlane(YJustification.Middle, parameter).Offset(alignmentOffset);
        }

        /// <summary>
        /// Returns the first setup whose condition passes (a null condition counts as passing) and
        /// whose operation name resolves on the member's stud machine to an IFlangeHolePunch with a
        /// non-NaN VerticalOffset. Returns null for non-stud members, for a missing machine, or
        /// when no setup qualifies.
        /// </summary>
        public FlangeConnectionSetup GetSetup(Member member, Connection connection)
        {
            if (member.MemberType == null) return null;
            if (member.MemberType is not StudMemberType memberType) return null;
            if (memberType.StudMachine == null) return null;
            foreach (FlangeConnectionSetup setup in Setups)
            {
                if (setup.Condition != null && !setup.Condition.Check(new MemberConnectionPair(member, connection)))
                    continue;
                StudOperationType operationType = memberType.StudMachine.GetOperation(setup.OperationName);
                if (operationType == null) continue;
                if (operationType is not IFlangeHolePunch flangePunch) continue;
                if (double.IsNaN(flangePunch.VerticalOffset)) continue;
                return setup;
            }

            return null;
        }

        /// <summary>
        /// Dereferences StudMachine without a null check. This holds for any setup that GetSetup
        /// returned, because GetSetup only returns a setup when the machine exists. It returns null
        /// when the resolved operation is not a flange punch.
        /// </summary>
        private static IFlangeHolePunch GetOperationType(Member member, FlangeConnectionSetup setup)
        {
            if (setup == null) return null;
            return (member.MemberType as StudMemberType)?.StudMachine.GetOperation(setup.OperationName) as IFlangeHolePunch;
        }

        /// <summary>
        /// Setups are scaled in place before the base detail's own scaling.
        /// </summary>
        public override void Scale(double factor)
        {
            foreach (FlangeConnectionSetup setup in Setups)
                setup.Scale(factor);
            base.Scale(factor);
        }
    }

    /// <summary>
    /// One rule in the generator's list: a condition to match, the name of the machine operation to
    /// punch, and two length offsets.
    /// </summary>
    [System.Serializable]
    public class FlangeConnectionSetup : STUDIO.Core.Utility.Interfaces.IScalable
    {
        public string OperationName { get; set; } = string.Empty;
        public ICondition<MemberConnectionPair> Condition { get; set; }
        public double VerticalOffset { get; set; }
        public double HorizontalOffset { get; set; }

        [JsonConstructor]
        public FlangeConnectionSetup(ICondition<MemberConnectionPair> condition, string operationName, double verticalOffset, double horizontalOffset)
        {
            Condition = condition;
            OperationName = operationName;
            VerticalOffset = verticalOffset;
            HorizontalOffset = horizontalOffset;
        }

        /// <summary>
        /// Uses zero vertical and horizontal offsets.
        /// </summary>
        public FlangeConnectionSetup(ICondition<MemberConnectionPair> condition, string operationName) : this(condition, operationName, 0, 0) { }

        /// <summary>
        /// Only the two lengths change; the name and condition are left as they are.
        /// </summary>
        public void Scale(double factor)
        {
            VerticalOffset *= factor;
            HorizontalOffset *= factor;
        }
    }
}
