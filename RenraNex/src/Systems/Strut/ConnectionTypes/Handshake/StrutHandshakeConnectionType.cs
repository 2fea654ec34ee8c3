/*
 * Defines the strut handshake connection: strut members meeting at a point, with normals parallel
 * or antiparallel within 0.01, bottom faces coplanar, and OppositeNormals applied. It contributes
 * constraint templates only and no built-in details, so no axis adjuster changes member lengths.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Systems.Strut.MemberTypes;

namespace RenraNex.Systems.Strut.ConnectionTypes.Handshake
{
    [Serializable]
    public class StrutHandshakeConnectionType : ConnectionType
    {
        public StrutHandshakeConnectionType()
        {
        }

        /// <inheritdoc/>
        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // Empty list: no axis adjuster or other detail.
            return new List<IComponentDetail<Connection>>();
        }

        /// <inheritdoc/>
        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>>
            GetBuiltInConstraintTemplates(Connection component)
        {
            // Capacity 6 matches the six templates. Members are aligned on their bottom faces
            // through CoplanarY(YJustification.Bottom).
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>(6)
            {
                new IncludesMembersOfType(typeof(StrutMemberType), true),
                new ConnectionNormalRelation(NormalRelation.ParallelOrAntiparallel, 0.01),
                new CoplanarY(YJustification.Bottom),
                new IntersectInConnectionPlane(),
                new IsPointConnection(),
                new OppositeNormals()
            };
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // There is nothing extra to scale, so only the base scaling runs.
            base.Scale(factor);
        }
    }
}
