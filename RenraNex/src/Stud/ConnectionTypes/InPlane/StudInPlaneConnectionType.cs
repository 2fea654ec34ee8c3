/*
 * Defines the in-plane stud connection. It supplies the axis adjuster as its only built-in detail,
 * along with six constraint templates. The templates require stud members, centred coplanarity,
 * intersection in the connection plane, equal width, a perpendicular connection normal and a point
 * connection. When OverridePriority is set, priority can be decided by which member ends into the
 * top of the other, before falling back to the base rule.
 */
using System;
using System.Collections.Generic;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Stud.MemberTypes;
using System.Text.Json.Serialization;
using MemberConnection = RenraNex.Conditions.MemberConnection;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    [Serializable]
    [JsonDerivedType(typeof(StudInPlaneConnectionType), "RenraNex.Stud.ConnectionTypes.InPlane.StudInPlaneConnectionType")]
    public class StudInPlaneConnectionType : ConnectionType
    {
        /// <summary>
        /// Returned as the sole built-in detail and scaled with this type.
        /// </summary>
        public IStudInPlaneAxisAdjuster AxisAdjuster { get; set; } = new StudInPlaneAxisAdjuster();
        /// <summary>
        /// When false, IsHighestPriority always defers to the base class.
        /// </summary>
        public bool OverridePriority { get; set; }

        public StudInPlaneConnectionType()
        {
        }

        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(
          Connection component)
        {
            return new List<IComponentDetail<Connection>>(1)
      {
        AxisAdjuster
      };
        }

        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(
          Connection component)
        {
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>(6)
      {
        new IncludesMembersOfType(typeof (StudMemberType), true),
        new CoplanarX(XJustification.Center, 0.01),
        new IntersectInConnectionPlane(),
        new SameMemberTypeWidth(0.01),
        new ConnectionNormalRelation(NormalRelation.Perpendicular, 0.01),
        new IsPointConnection()
      };
        }

        public override bool IsHighestPriority(Member member, Connection connection)
        {
            if (OverridePriority)
            {
                Member otherMember = connection.GetOtherMember(member);
                // Case: this member ends here, the other runs through, and this one terminates
                // into the top, so this member wins.
                if (MemberConnection.IsTerminal.Check(member, connection, true, true) && !MemberConnection.IsTerminal.Check(otherMember, connection, true, true) && MemberConnection.TerminatesIntoTop.Check(member, connection))
                    return true;
                // Mirror case: the other member ends into this member's top while this one runs
                // through, so this member loses.
                if (MemberConnection.IsTerminal.Check(otherMember, connection, true, true) && !MemberConnection.IsTerminal.Check(member, connection, true, true) && MemberConnection.TerminatesIntoTop.Check(otherMember, connection))
                    return false;
            }
            // Any other case, including both members terminal or neither terminal, uses the base
            // priority.
            return base.IsHighestPriority(member, connection);
        }

        public override void Scale(double factor)
        {
            AxisAdjuster.Scale(factor);
            base.Scale(factor);
        }
    }
}
