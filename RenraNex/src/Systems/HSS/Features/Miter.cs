/*
 * Operation that records a cutting plane at a location along a member; the simple miter adjuster
 * creates it.
 */
using STUDIO.Core.Geometry;
using RenraNex.Operations;

namespace RenraNex.Systems.HSS.Features
{
    /// <inheritdoc/>
    public class Miter : Operation
    {
        #region Properties

        /// <inheritdoc/>
        public Plane Plane { get; set; }

        #endregion

        #region Construction

        public Miter(Plane plane, double location, OperationSource operationSource, System.Guid creator) : base(location, operationSource, creator)
        {
            Plane = plane;
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override IOperation Duplicate()
        {
            // Passes Plane.Duplicate() rather than the same Plane instance, together with the
            // location, source and creator.
            return new Miter(Plane.Duplicate(), Location, OperationSource, Creator);
        }
        #endregion
    }
}
