using System.Collections.Generic;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using RenraNex.Assemblies;

namespace RenraNex.Drawings.Assemblies
{
    /// <summary>
    /// A point generator that evaluates a point on the assemblies plane relative to the plane's origin.
    /// </summary>
    [Serializable]
    public class AssemblyPlaneRelativePointGenerator : PointGenerator<IAssembly>
    {
        /// <summary>
        /// The plane-relative coordinates of the point to generate.
        /// </summary>
        public Point3d RelativePoint { get; set; }
        
        public AssemblyPlaneRelativePointGenerator(Point3d relativePoint)
        {
            RelativePoint = relativePoint;
        }

        /// <inheritdoc />
        /// <returns>
        /// The point on the assemblies plane relative to the plane's origin.
        /// </returns>
        public override List<Point2d> GetPoints(IAssembly item, ViewSettings view)
        {
            // Assemblies without a plane produce no point instead of a default one.
            if (item is not IPlanarAssembly pl)
            {
                return new List<Point2d>();
            }

            return new List<Point2d>(1)
            {
                pl.Plane.Orient(RelativePoint).To2d(view.Plane)
            };
        }
    }
}
