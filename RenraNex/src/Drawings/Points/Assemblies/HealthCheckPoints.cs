/*
 * Collects the 3D locations reported by each configured check on one assembly and projects them
 * onto the view's plane as 2D drawing points.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Utility.QC.Assembly;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Drawings.Points.Assemblies
{
    public class HealthCheckPoints : PointGenerator<IAssembly>
    {
        public List<AssemblyCheck> Checks { get; set; }

        public HealthCheckPoints(List<AssemblyCheck> checks)
        {
            Checks = checks;
        }

        public override List<Point2d> GetPoints(IAssembly item, ViewSettings view)
        {
            // Every check runs against the same assembly, and the locations are flattened in the
            // order of the Checks list, so an empty list yields no points.
            IEnumerable<Point3d> locations3d = Checks.SelectMany(c => c.Check(item).Locations);

            IEnumerable<Point2d> locations2d = locations3d.Select(p => p.To2d(view.Plane));

            return locations2d.ToList();
        }
    }
}
