/*
 * Describes a member's axis as a scalable one-parameter path with a start, an end, a length and an
 * analytical curve. It gives normals and directions at a parameter and lets each end be extended
 * separately.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Exceptions;
using STUDIO.Core.Utility.Interfaces;
using static STUDIO.Core.Geometry.Tolerance;

namespace RenraNex.Members
{
    public interface IMemberAxis : IParameterized1d, IScalable
    {
        Point3d Start { get; }
        Point3d End { get; }
        double Length { get; }
        ICurve Analytical { get; }

        Vector3d NormalAt(double parameter);
        Vector3d DirectionAtParameter(double parameter);

        void SetStartExtension(double extension);
        void SetEndExtension(double extension);
    }
}
