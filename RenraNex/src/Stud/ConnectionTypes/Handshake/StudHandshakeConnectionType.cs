/*
 * Defines a handshake connection between stud members that meet at a point in the connection
 * plane, with parallel or antiparallel normals and bottom alignment in Y. Unless AllowCoped is
 * set, the normals must also be opposite. Its only built-in detail is the axis adjuster. With
 * OverridePriority on, priority goes to the member that is not terminal when just one of the two
 * is terminal.
 */
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Stud.MemberTypes;
using RenraNex.Conditions.MemberConnection;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Handshake
{
    [Serializable]
    [JsonDerivedType(typeof(StudHandshakeConnectionType),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Handshake.StudHandshakeConnectionType")]
    public class StudHandshakeConnectionType : ConnectionType
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        public bool AllowCoped { get; set; }
        /// <summary>
        /// Defaults to a StudHandshakeAxisAdjuster; setting it to null removes every built-in
        /// detail.
        /// </summary>
        public IStudHandshakeAxisAdjuster? AxisAdjuster { get; set; } = new StudHandshakeAxisAdjuster();
        public bool OverridePriority { get; set; } = true; 


        // Constructors

        public StudHandshakeConnectionType(bool allowCoped)
        {
            AllowCoped = allowCoped;
        }

        /// <summary>
        /// Leaves AllowCoped false, so the opposite-normals template applies unless AllowCoped is
        /// set later.
        /// </summary>
        public StudHandshakeConnectionType() { } // Serialization constructor


        // Methods

        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // Without an adjuster, the connection adds no built-in details.
            if (AxisAdjuster is null) { return new List<IComponentDetail<Connection>>(); }

            return new List<IComponentDetail<Connection>>(1) { AxisAdjuster };
        }

        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(Connection component)
        {
            var construction = new List<IComponentConstraintTemplate<Connection, IConnectionType>>(5)
            {

                new IncludesMembersOfType(typeof(StudMemberType), true),
                new ConnectionNormalRelation(NormalRelation.ParallelOrAntiparallel, 0.01),
                new CoplanarY(YJustification.Bottom, 0.01),
                new IntersectInConnectionPlane(),
                new IsPointConnection(),
            };

            // Coped connections may have normals facing the same way; otherwise OppositeNormals is
            // added as a sixth template.
            if (!AllowCoped) { construction.Add(new OppositeNormals()); }

            return construction;
        }
        public override bool IsHighestPriority(Member member, Connection connection)
        {
            if (OverridePriority)
            {
                // Take the priority from the member that has a terminal connection

                Member otherMember = connection.GetOtherMember(member);

                // The terminal member gives up priority and the other member takes it. When both
                // or neither are terminal, neither branch applies.
                if (IsTerminal.Check(member, connection) && !IsTerminal.Check(otherMember, connection))
                {
                    return false;
                }
                else if (IsTerminal.Check(otherMember, connection) && !IsTerminal.Check(member, connection))
                {
                    return true;
                }
            }

            // Also reached whenever OverridePriority is false.
            return base.IsHighestPriority(member, connection);
        }

        public override void Scale(double factor)
        {
            // The null-conditional call skips scaling when there is no adjuster.
            AxisAdjuster?.Scale(factor);
            base.Scale(factor);
        }
    }
}
