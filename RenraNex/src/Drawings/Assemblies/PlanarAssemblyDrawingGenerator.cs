using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;

namespace RenraNex.Drawings.Assemblies
{
    /// <summary>
    /// Drawing generator for planar assemblies.
    /// </summary>
    public abstract class PlanarAssemblyDrawingGenerator : DrawingGenerator<IPlanarAssembly>
    {
        /// <summary>
        /// Gets whether the  planar assembly plane is parallel to the view plane.
        /// </summary>
        protected static bool IsParallelToView(IPlanarAssembly planarAssembly, ViewSettings view)
        {
            // A dot product of the normals near 1 or -1 means the planes are parallel, facing
            // either way. The view normal is not normalized here.
            return System.Math.Abs(System.Math.Abs(planarAssembly.Plane.Z.Normalized().Dot(view.Plane.Z)) - 1) < 0.01;
        }
        
        /// <summary>
        /// Gets whether the  planar assembly plane is perpendicular to the view plane.
        /// </summary>
        protected static bool IsPerpToView(IPlanarAssembly planarAssembly, ViewSettings view)
        {
            // A dot product of the normals near zero means the assembly plane is perpendicular to
            // the view plane. The 0.01 tolerance allows roughly 0.6 degrees of deviation.
            return System.Math.Abs(planarAssembly.Plane.Z.Normalized().Dot(view.Plane.Z)) < 0.01;
        }
    }
}
