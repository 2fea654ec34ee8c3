/*
 * Defines the HSS simple miter connection: a point connection in the connection plane, with
 * members centered and perpendicular to the connection normal within 0.01. Its one built-in detail
 * is the replaceable AxisAdjuster, a SimpleMiterAxisAdjuster by default, which extends members and
 * adds miter cuts. Scaling passes through to that adjuster before the base type.
 */
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Systems.HSS.MemberTypes;

namespace RenraNex.Systems.HSS.ConnectionTypes.SimpleMiter
{
    public class HssSimpleMiterConnectionType : ConnectionType
    {
        /// <inheritdoc/>
        public AxisAdjuster AxisAdjuster { get; set; } = new SimpleMiterAxisAdjuster();

        #region Methods

        /// <inheritdoc/>
        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // The current AxisAdjuster property value is read each time details are built, so
            // assigning a different adjuster changes later results.
            return new List<IComponentDetail<Connection>>(1)
                {
                    AxisAdjuster
                };
        }

        /// <inheritdoc/>
        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(Connection component)
        {
            // Capacity 4 matches the four templates; the same set is used by the angle clip strut
            // type.
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>(4)
            {
                new CoplanarX(XJustification.Center),
                new IntersectInConnectionPlane(),
                new ConnectionNormalRelation(NormalRelation.Perpendicular, 0.01),
                new IsPointConnection()
            };
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // The adjuster is a property of this type, so it is scaled here alongside the base
            // scaling.
            AxisAdjuster.Scale(factor);
            base.Scale(factor);
        }

        #endregion
    }
}
