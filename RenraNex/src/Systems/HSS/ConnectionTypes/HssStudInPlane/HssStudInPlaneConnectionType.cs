/*
 * Defines a connection type between a stud member and an HSS member that meet at a single point in
 * a shared plane. It contributes no built-in details, so no axis adjuster trims or extends either
 * member through this type; it only supplies the constraint templates a connection must satisfy.
 */
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Systems.HSS.MemberTypes;

namespace RenraNex.Systems.HSS.ConnectionTypes.HssStudInPlane
{
    public class HssStudInPlaneConnectionType : ConnectionType
    {
        /// <inheritdoc/>
        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // Empty list: this type adds no built-in details, such as an axis adjuster.
            return new List<IComponentDetail<Connection>>();
        }

        /// <inheritdoc/>
        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>>
            GetBuiltInConstraintTemplates(Connection component)
        {
            // Capacity 6 matches the six templates: one for the stud member type, one for the HSS
            // member type, then centered coplanarity and a normal relation that is perpendicular
            // within 0.01.
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>(6)
            {
                new IncludesMembersOfType(typeof(StudMemberType), false),
                new IncludesMembersOfType(typeof(HssMemberType), false),
                new CoplanarX(XJustification.Center),
                new IntersectInConnectionPlane(),
                new ConnectionNormalRelation(NormalRelation.Perpendicular, 0.01),
                new IsPointConnection()
            };
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // This type holds nothing of its own to scale, so only the base scaling runs.
            base.Scale(factor);
        }
    }
}
