/*
 * Defines the connection between a stud and a CRC member. It adds no built-in details. Its
 * constraints ask for stud and CRC member types, centred coplanar placement in X within 0.01,
 * meeting in the connection plane at a single point, and perpendicular normals within 0.01.
 */
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.CRC.MemberTypes;
using System.Collections.Generic;

namespace RenraNex.Systems.CRC.ConnectionTypes
{
    public class CrcStudConnectionType : ConnectionType
    {
        /// <summary>
        /// Defaults to true; when false, the CRC axis adjuster stops the CRC short of the stud, and
        /// the pass-through punch is skipped where the CRC is terminal.
        /// </summary>
        public bool PassThroughAtCrcEnds { get; set; } = true;

        public CrcStudConnectionType()
        {
        }

        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            return new List<IComponentDetail<Connection>> { };
        }

        protected override List<RenraNex.Model.Solver.Constraints.IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(Connection component)
        {
            return new List<RenraNex.Model.Solver.Constraints.IComponentConstraintTemplate<Connection, IConnectionType>>(6)
{
   new IncludesMembersOfType(typeof(StudMemberType), false),
   new IncludesMembersOfType(typeof(CrcMemberType), false),
   new CoplanarX(XJustification.Center, 0.01),
   new IntersectInConnectionPlane(),
   new ConnectionNormalRelation(NormalRelation.Perpendicular, 0.01),
   new IsPointConnection()
};
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
        }
    }
}
