/*
 * Records that wrap a curve as operation geometry, exposed through the interface's Geometry. The
 * derived record also stores a machine profile face index.
 */
using STUDIO.Core.Geometry;
using System.Text.Json;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Serialization.Discriminated.Converters;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations
{
    public record OperationCurve3d(ICurve Curve) : IOperationGeometry
    {
        IGeometry3d IOperationGeometry.Geometry => Curve;
    }
    public record MachineProfileOperationCurve3d(ICurve Curve, int MachineProfileFaceIndex) : OperationCurve3d(Curve);
}
