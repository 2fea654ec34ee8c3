/*
 * Highlights the parts of a member occupied by punch operations as red, solid-hatched rectangles.
 * Only members whose machine is a 1D punch machine are handled. Each Machine1dPunch that passes
 * Condition is measured by the bounding rectangle of its curves along the axis, which gives a
 * parameter domain around its location. The domains are optionally unioned and intersected with
 * Domain.Normal. For each domain, the coverage planes are intersected with the profile planes at
 * the domain ends and with the view plane. The resulting points are fitted into a rectangle
 * aligned with the axis direction at the domain midpoint.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Conditions.Operations;
using RenraNex.Members;
using RenraNex.Machines;
using RenraNex.Operations;

namespace RenraNex.Drawings.Members
{
    /// <summary>
    /// Generator that draws rectangles around operations.
    /// </summary>
    public class OperationRectangle : MemberDrawingGenerator
    {
        /// <summary>
        /// Condition to filter operations.
        /// </summary>
        public ICondition<IOperation> Condition { get; set; } = new IsFromSource(OperationSource.User);

        /// <summary>
        /// Y coverage rule for the pattern calculation.
        /// </summary>
        public List<YJustification> YCoverage { get; set; } = new() {YJustification.Top, YJustification.Bottom};
        
        /// <summary>
        /// X coverage rule for the pattern calculation.
        /// </summary>
        public List<XJustification> XCoverage { get; set; } = new();

        /// <summary>
        /// Inflation for the rectangles.
        /// </summary>
        public double Inflation { get; set; } = 0.25;

        /// <summary>
        /// Whether to union the operation domains.
        /// </summary>
        public bool Union { get; set; } = true;
        
        /// <summary>
        /// Whether to trim the operation domains at the axis.
        /// </summary>
        public bool TrimToAxis { get; set; } = true;
        
        /// <summary>
        /// This single provider is reused for every profile-plane lookup this generator makes.
        /// </summary>
        private MemberGeometryProvider _memberGeometryProvider = new();
        
        /// <inheritdoc />
        public override IEnumerable<IDrawingElement> Generate(Member item, ViewSettings view)
        {
            var rectangles = GetRectangles(item, view);
            
            // A member with no qualifying operations yields no element.
            if (!rectangles.Any())
            {
                return [];
            }

            var style = new ElementStyle
            {
                FillColor = Color.Red,
                HatchPattern = "Solid",
                HatchScale = 1,
                HatchRotation = System.Math.PI / 4,
            };
            
            return [
                new DrawingElement([.. rectangles], style, new AttributeCollection())
            ];
        }

        /// <summary>
        /// Gets a list of rectangles around operations.
        /// </summary>
        private List<Rectangle2d> GetRectangles(Member item, ViewSettings view)
        {
            var domains = GetOpDomains(item, view);
            var result = new List<Rectangle2d>();

            foreach (var domain in domains)
            {
                // The axis direction is taken at the domain midpoint, so for a long unioned domain
                // on a curved axis the rectangle follows that one direction.
                var param = domain.RemapParameterToValue(0.5);
                var dir = item.Axis.DirectionAtParameter(param).Normalized().To2d(view.Plane);
                // Coverage points are projected to 2D lazily; the Any check and the Rectangle2d
                // constructor each enumerate them.
                var coveragePts = GetCoveragePts(item, view, domain)
                    .Select(p => p.To2d(view.Plane));

                // No points means no rectangle. This happens when both coverage lists are empty or
                // when no plane triple meets in a point.
                if (coveragePts.Any())
                {
                    var flatRect = new Rectangle2d(coveragePts, dir);
                    // Inflation is applied only to the second dimension, so the extent along the
                    // first dimension stays as computed.
                    result.Add(flatRect.Inflate(0, Inflation));
                }
            }
            
            return result;
        }

        /// <summary>
        /// Gets the points of the potential coverage over the given domain,
        /// where the coverage planes meet the profile planes and the view plane.
        /// </summary>
        private List<Point3d> GetCoveragePts(Member item, ViewSettings view, Domain domain)
        {
            var result = new List<Point3d>();
            
            // Coverage planes are taken at the domain midpoint, and profile planes at both domain
            // ends. With the default YCoverage of Top and Bottom and an empty XCoverage, this
            // gives 2 × 2 = 4 candidate points.
            foreach (var xy in GetXYPlanes(item, domain.RemapParameterToValue(0.5)))
            {
                foreach (var ab in GetProfilePlanes(item, domain))
                {
                    // Uses an intersection tolerance of 0.1. When the three planes do not meet in
                    // a single point, pt stays null and is skipped.
                    PlanePlanePlane.Intersect(xy, ab, view.Plane, 0.1, out var pt);

                    if (pt != null)
                    {
                        result.Add(pt);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Gets the operations domains that fulfill the Condition rule.
        /// </summary>
        private List<Domain> GetOpDomains(Member item, ViewSettings view)
        {
            if (item.MemberType?.Machine is not IPunchMachine1d)
            {
                return [];
            }
            
            var domains = new List<Domain>();     
            
            // Condition acts as a predicate, and by default it keeps only operations whose source
            // is User. Only Machine1dPunch operations are measured.
            foreach (var op in item.Operations.Where(Condition.Check).OfType<Machine1dPunch>())
            {
                var d = GetOpDomain(item, view, op);
                if (d != null)
                {
                    domains.Add(d);
                }
            }
            
            // Returning early skips the union and intersection steps when there is nothing to
            // combine.
            if (domains.Count == 0)
            {
                return domains;
            }

            if (Union)
            {
                // Union replaces the per-operation domains, so overlapping punches produce one
                // rectangle instead of several.
                domains = Domain.CreateUnion(domains);
            }
            
            if (TrimToAxis)
            {
                // Each domain is intersected with Domain.Normal on its own, after any union.
                domains = domains.Select(d => Domain.CreateIntersection(new []{ d, Domain.Normal })).ToList();
            }

            return domains;
        }

        private Domain GetOpDomain(Member item, ViewSettings view, Machine1dPunch op)
        {
            // The machine check is repeated here, so the method also returns null when it is
            // called directly for a non-punch member.
            if (item.MemberType?.Machine is not IPunchMachine1d)
            {
                return null;
            }
            
            var opGeom = new OperationGeometry3d(item);
            var curves = opGeom.GetGeometry(op)
                .OfType<OperationCurve3d>()
                .Select(g => g.Curve)
                .ToList();
            
            // An operation that has no curve geometry contributes no domain.
            if (curves.Count == 0)
            {
                return null;
            }
            
            var dir = item.Axis.DirectionAtParameter(op.Location).Normalized();
            var flatRect = Rectangle2d.CreateBoundingRectangle(curves, view.Plane, dir);
            
            // Curve extents along the axis are divided by member length and offset from the
            // operation location. Example: Location 0.5, Length 2000, U from -30 to 30 gives a
            // domain of 0.485 to 0.515.
            return new Domain(op.Location + flatRect.U.Min / item.Length, op.Location + flatRect.U.Max / item.Length);
        }

        private List<Plane> GetProfilePlanes(Member item, Domain domain)
        {
            // Always exactly two planes: one at the start of the domain and one at its end.
            return new List<Plane>(2)
            {
                _memberGeometryProvider.GetProfilePlaneAtParameter(item, domain.Min),
                _memberGeometryProvider.GetProfilePlaneAtParameter(item, domain.Max),
            };
        }
        
        private List<Plane> GetXYPlanes(Member item, double t)
        {
            var result = new List<Plane>();
            // Y-coverage planes are listed before X-coverage planes. This order only affects the
            // order of the coverage points.
            result.AddRange(YCoverage.Select(y => item.GetPlane(y, t)));
            result.AddRange(XCoverage.Select(x => item.GetPlane(x, t)));
            return result;
        }
    }
}
