using RenraNex.Conditions;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Operations;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Utility;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Intersect.Results;
using STUDIO.Core.Geometry.Rays;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.PSubs
{
    /// <summary>
    /// An <see cref="OperationsOnRays"/> builds operations along an axis
    /// where members cross <see cref="Ray2d"/> elements.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(OperationsOnRays), typeDiscriminator: "RenraNex.Regions.Strategies.PSubs.OperationsOnRays")]
    public class OperationsOnRays : RegionStrategy
    {
        /// <summary>
        /// The name of the <see cref="IOperation"/> being produced.
        /// If none on a given <see cref="RenraNex.Members.IMemberType"/>, 
        /// this action has no effect.
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Gets or sets <see cref="IRayGenerator{T}"/> used to generate rays
        /// within the selected results
        /// </summary>
        public IRayGenerator<PSub> Generator { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IRayLineStrategy"/> used to convert
        /// rays into lines.
        /// </summary>
        public IRayLineStrategy LineStrategy { get; set; }

        /// <summary>
        /// Gets or sets the condition used to filter which members to apply operations
        /// to.
        /// </summary>
        public ICondition<RenraNex.Members.Member> MemberCondition { get; set; }
            = new TrueCondition<RenraNex.Members.Member>();

        /// <summary>
        /// Gets or sets the <see cref="ICondition{T}"/> used to filter whether operations
        /// should be created or not
        /// </summary>
        public ICondition<MemberOperationPair> OperationCondition { get; set; }
            = new TrueCondition<MemberOperationPair>();

        [JsonConstructor]
        private OperationsOnRays() { }

        public OperationsOnRays(string operationName, IRayGenerator<PSub> generator, IRayLineStrategy lineStrategy)
        {
            Name = "Operations on Rays";
            OperationName = operationName ?? throw new ArgumentNullException(nameof(operationName));
            Generator = generator ?? throw new ArgumentNullException(nameof(generator));
            LineStrategy = lineStrategy ?? throw new ArgumentNullException(nameof(lineStrategy));
        }

        public override void Execute(IRegionBuilder rb)
        {
            // Curves are computed once, before members are scanned, and reused for every member.
            var curves = GetOperationCurves(rb);

            // Members without a type are skipped because operation prototypes come from the member
            // type; grouping by type means each prototype lookup happens once per type.
            foreach (var memberGroup in rb.Region.Members.Where(m => MemberCondition.Check(m)).Where(m => m.MemberType != null).GroupBy(m => m.MemberType))
            {
                // Names are matched ignoring case, and only the first matching prototype is used.
                var protoOperation = memberGroup.Key.GetOperationPrototypes()
                                                     .FirstOrDefault(op => string.Equals(op.Name, OperationName, StringComparison.OrdinalIgnoreCase));

                // A member type without an operation of this name is skipped, so the step has no
                // effect on its members.
                if (protoOperation == null)
                    continue;

                foreach (var member in memberGroup)
                {
                    // find intersection points of member axis and operation curves
                    var points = new List<Point3d>();
                    foreach (var c in curves)
                    {
                        // The 0.01 tolerance is in model units, so its real size depends on the
                        // recipe's length units.
                        if (CurveCurve.Intersect(c, member.Axis.Analytical, 0.01, out List<Curve3dCurve3dHit> results))
                        {
                            foreach (var res in results)
                            {
                                // Only point hits count; overlapping hits produce no operation.
                                if (res.A is Curve3dHit.PointHit ptHit)
                                {
                                    points.Add(ptHit.Point);
                                }
                            }
                        }
                    }

                    // create operations and add
                    var toAdd = new List<IOperation>();
                    foreach (var intersect in points)
                    {
                        // Each hit gets its own copy of the prototype so locations are not shared
                        // between operations.
                        var clone = protoOperation.Duplicate();
                        // Location is a parameter along the member axis, not a 3D point.
                        clone.Location = member.Axis.ParameterAtPoint(intersect);

                        // The condition sees the clone with its location already set, so it can
                        // filter by position.
                        if (OperationCondition.Check(new MemberOperationPair(member, clone)))
                            toAdd.Add(clone);
                    }
                    // New operations are appended; existing operations on the member are kept, and
                    // running the step twice adds duplicates.
                    member.Operations.AddRange(toAdd);
                }
            }
        }

        /// <summary>
        /// Returns the curve(s) from which the rays were derived
        /// </summary>
        private List<Line> GetOperationCurves(IRegionBuilder rb)
        {
            var lines = new List<Line2d>();
            foreach (var ray in Generator.GetRays(rb.PSub, new RayGenContext(rb.Region.Plane)))
            {
                // Each ray is cut against the subdivision, and the line strategy turns those
                // crossings into the 2D segments that are lifted to 3D below.
                var intersect = new RayPSubIntersection(ray, rb.PSub);
                lines.AddRange(LineStrategy.GetLines(intersect.IntersectionResults, ray));
            }

            // project line to 3d
            return lines.Select(l => l.To3d(rb.Region.Plane)).ToList();
        }

        public override void Scale(double factor)
        {
            // Operation prototypes and conditions are not scaled here.
            Generator.Scale(factor);
            LineStrategy.Scale(factor);
        }
    }
}
