/*
 * Exposes a single read-only 3D geometry object.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.Operations
{
    public interface IOperationGeometry
    {
        IGeometry3d Geometry { get; }
    }
}
