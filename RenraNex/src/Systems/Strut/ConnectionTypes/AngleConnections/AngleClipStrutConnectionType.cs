/*
 * Defines the angle clip strut connection: a point connection in the connection plane, with
 * members centered and perpendicular to the connection normal within 0.01. A
 * StrutInPlaneAxisAdjuster is its single built-in detail; it sets how far each terminal member
 * extends. The adjuster is scaled together with the base type.
 */
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;

namespace RenraNex.Systems.Strut.ConnectionTypes.AngleConnections
{
    public class AngleClipStrutConnectionType : ConnectionType
    {
        /// <summary>
        /// The <see cref="StrutInPlaneAxisAdjuster"/> that
        /// determines how members adapt to the connection.
        /// </summary>
        public StrutInPlaneAxisAdjuster AxisAdjuster { get; set; } = new StrutInPlaneAxisAdjuster();

        public AngleClipStrutConnectionType()
        {
        }

        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // The current AxisAdjuster value is read on each call, so replacing the property
            // affects later detail builds.
            return new List<IComponentDetail<Connection>>(1)
                {
                    AxisAdjuster
                };
        }

        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(
            Connection component
        )
        {
            // Uses the same four templates as the HSS simple miter type; only the axis adjuster
            // differs.
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>(4)
            {
                new CoplanarX(XJustification.Center),
                new IntersectInConnectionPlane(),
                new ConnectionNormalRelation(NormalRelation.Perpendicular, 0.01),
                new IsPointConnection()
            };
        }

        public override void Scale(double factor)
        {
            // The adjuster is scaled first, then the base type.
            AxisAdjuster.Scale(factor);
            base.Scale(factor);
        }
    }
}
