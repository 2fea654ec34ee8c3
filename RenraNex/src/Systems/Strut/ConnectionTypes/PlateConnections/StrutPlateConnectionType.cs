using System.Collections.Generic;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;

namespace RenraNex.Systems.Strut.ConnectionTypes.PlateConnections
{
    /// <summary>
    /// Provides details and constraints for stud connections centered
    /// on a plane that is automatically oriented to connect two web sides.
    /// Useful for connections that can be clipped and/or coped.
    /// </summary>
    public class StrutPlateConnectionType : ConnectionType
    {
        #region Properties

        /// <summary>
        /// The <see cref="IStrutPlateConnectionAxisAdjuster"/> that
        /// determines how members adapt to the connection.
        /// </summary>
        public IStrutPlateConnectionAxisAdjuster AxisAdjuster { get; set; } = new StrutPlateConnectionAxisAdjuster();

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an instance of <see cref="StrutPlateConnectionType"/>.
        /// </summary>
        public StrutPlateConnectionType()
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // The only built-in detail is the axis adjuster, so replacing AxisAdjuster changes how
            // members are trimmed at this connection.
            return new List<IComponentDetail<Connection>>(1)
                {
                    AxisAdjuster
                };
        }

        /// <inheritdoc/>
        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(Connection component)
        {
            // Constraints for a valid plate connection: a single point, intersection in the
            // connection plane, and normals parallel or antiparallel within 0.01. Members must
            // also be coplanar at their bottom Y justification and have parallel normals.
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>(5)
            {
                new IsPointConnection(),
                new IntersectInConnectionPlane(),
                new ConnectionNormalRelation(NormalRelation.ParallelOrAntiparallel, 0.01),
                new CoplanarY(YJustification.Bottom),
                new ParallelNormals()
            };
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // The adjuster is scaled alongside the connection type, so its distances stay
            // consistent with the model units.
            AxisAdjuster.Scale(factor);
            base.Scale(factor);
        }

        #endregion
    }
}
