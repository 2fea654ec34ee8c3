/*
 * Adds one flange hole punch to a member at a connection, placed where three planes meet: one
 * alignment plane per member and the connection plane. GenerateDetail uses GetSetup to choose a
 * setup for the member, then resolves that setup's named operation on the stud machine. Each
 * member's alignment plane is its bottom plane raised by half its flange height plus the punch's
 * and the setup's vertical offsets. The resulting point is moved along the member by the setup's
 * horizontal offset and then turned into an axis parameter. Only the member passed in gets an
 * operation; the other member's setup and punch only shape its plane.
 */
using System;
using System.Collections.Generic;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver;
using RenraNex.Operations;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    [Serializable]
    [JsonDerivedType(typeof(FlangeConnectionGenerator), "RenraNex.Stud.ConnectionTypes.InPlane.FlangeConnectionGenerator")]
    public class FlangeConnectionGenerator : ConnectionMemberDetail
    {
        public List<FlangeConnectionSetup> Setups { get; set; }

        [JsonConstructor]
        public FlangeConnectionGenerator(List<FlangeConnectionSetup> setups)
        {
            Setups = setups;
        }

        protected override void GenerateDetail(Member member, Connection connection)
        {
            // With no matching setup, or no flange punch for it, the member gets no operation.
            FlangeConnectionSetup setup1 = GetSetup(member, connection);
            if (setup1 == null)
                return;
            IFlangeHolePunch operationType1 = GetOperationType(member, setup1);
            if (operationType1 == null)
                return;
            Member otherMember = connection.GetOtherMember(member);
            FlangeConnectionSetup setup2 = GetSetup(otherMember, connection);
            // setup2 and operationType2 may be null. GetAlignmentPlane then leaves out their
            // offsets, so the other member's plane sits at half its flange height above its
            // bottom.
            IFlangeHolePunch operationType2 = GetOperationType(otherMember, setup2);
            double connectionParameter1 = connection.GetConnectionParameter(member.Id);
            double connectionParameter2 = connection.GetConnectionParameter(otherMember.Id);
            Plane alignmentPlane1 = GetAlignmentPlane(member, connectionParameter1, operationType1, setup1);
            Plane alignmentPlane2 = GetAlignmentPlane(otherMember, connectionParameter2, operationType2, setup2);
            Plane connectionPlane = connection.GetConnectionPlane();
            // If the three planes fail to give a point, no punch is added.
            if (!PlanePlanePlane.Intersect(alignmentPlane1, alignmentPlane2, connectionPlane, out Point3d point) || point is null)
                return;

            // The shift runs along the member's local direction at the connection, scaled by
            // HorizontalOffset. A zero offset keeps the punch at the plane intersection.
            Vector3d offsetVector = connection.GetLocalMemberDirection(member.Id) * setup1.HorizontalOffset;
            
            double location = member.Axis.ParameterAtPoint(point + offsetVector);
            member.Operations.Add(new Machine1dPunch(operationType1, location, OperationSource.Connection, connection.Id));
        }

        private Plane GetAlignmentPlane(
          Member member,
          double parameter,
          IFlangeHolePunch operationType,
          FlangeConnectionSetup setup)
        {
            // This also runs for the other member, so a non-stud other member throws here rather
            // than being skipped.
            if (!(member.MemberType is StudMemberType memberType))
                throw new InvalidOperationException("FlangeConnectionGenerator is only valid for stud member types.");
            // Worked example: FlangeHeight 1.625 gives 0.8125, and punch VerticalOffset 0.25 plus
            // setup VerticalOffset 0.125 brings it to 1.1875 above the bottom plane. With no
            // StudMachine, half of Height is used.
            double offset = (memberType.StudMachine?.FlangeHeight ?? memberType.Height) / 2.0;
            if (operationType != null)
                offset += operationType.VerticalOffset;
            if (setup != null)
                offset += setup.VerticalOffset;
            return member.GetPlane(YJustification.Bottom, parameter).Offset(offset);
        }

        public FlangeConnectionSetup GetSetup(Member member, Connection connection)
        {
            if (member.MemberType == null)
                return null;
            if (!(member.MemberType is StudMemberType memberType) || memberType.StudMachine == null)
                return null;
            // Setups are tried in list order and the first match wins. A null Condition matches
            // every pair.
            foreach (FlangeConnectionSetup setup in Setups)
            {
                if (setup.Condition == null || setup.Condition.Check(new MemberConnectionPair(member, connection)))
                {
                    IMachine1dPunchType operation = memberType.StudMachine.GetOperation(setup.OperationName);
                    // A setup whose operation is missing, is not an IFlangeHolePunch, or has a NaN
                    // VerticalOffset is skipped, and later setups are still tried.
                    if (operation != null && operation is IFlangeHolePunch flangeHolePunch && !double.IsNaN(flangeHolePunch.VerticalOffset))
                        return setup;
                }
            }
            return null;
        }

        private static IFlangeHolePunch GetOperationType(
          Member member,
          FlangeConnectionSetup setup)
        {
            // Returns null for a null setup. A non-null setup comes from GetSetup, which only
            // returns one for a stud member with a StudMachine.
            return setup == null ? null : (member.MemberType as StudMemberType)?.StudMachine.GetOperation(setup.OperationName) as IFlangeHolePunch;
        }

        /// <summary>
        /// Only the setups' offsets and the base values are scaled.
        /// </summary>
        public override void Scale(double factor)
        {
            foreach (FlangeConnectionSetup setup in Setups)
                setup.Scale(factor);
            base.Scale(factor);
        }
    }
}
