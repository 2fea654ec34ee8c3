/*
 * Region strategy that puts a named operation on members wherever ray-derived curves cross their
 * axes. Rays come from the generator over the region's extents. Each ray is intersected with the
 * extents, and the line strategy turns the hits into 2D lines. Those lines are lifted onto the
 * region plane once per Execute call. Members are then grouped by member type, and each
 * intersection point becomes an operation instance located by axis parameter. An instance is kept
 * only if the operation condition accepts it.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Intersect.Subdivision;
using STUDIO.Core.Geometry.Rays;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Utility.Annotations;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Modify
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(OperationsOnRays), typeDiscriminator: "RenraNex.Regions.Strategies.Modify.OperationsOnRays")]
    public class OperationsOnRays : RegionStrategy
    {
        public string OperationName { get; set; }
        public IRayGenerator<Region> Generator { get; set; }
        public IRayLineStrategy LineStrategy { get; set; }
        /// <summary>
        /// Both conditions default to accepting everything, so only a null MemberType stops a
        /// member from being processed.
        /// </summary>
        public ICondition<Member> MemberCondition { get; set; } = new TrueCondition<Member>();
        public ICondition<MemberOperationPair> OperationCondition { get; set; } = new TrueCondition<MemberOperationPair>();
        public OperationsOnRays(string operationName, IRayGenerator<Region> generator, IRayLineStrategy lineStrategy)
        {
            Name = "Operations on Rays";
            OperationName = operationName ?? throw new ArgumentNullException(nameof(operationName));
            Generator = generator ?? throw new ArgumentNullException(nameof(generator));
            LineStrategy = lineStrategy ?? throw new ArgumentNullException(nameof(lineStrategy));
        }
        [JsonConstructor]
        OperationsOnRays() { }
        public override void Execute(Region region)
        {
            var operationCurves = GetOperationCurves(region);

            foreach (var group in region.Members.Where(m => MemberCondition.Check(m)).Where(m => m.MemberType != null).GroupBy(m => m.MemberType))
            {
                // Prototypes are matched by name, ignoring case, and the first match wins. A type
                // without a match has none of its members changed.
                var operation = group.Key.GetOperationPrototypes()
                    .FirstOrDefault(op => string.Equals(op.Name, OperationName, StringComparison.OrdinalIgnoreCase));

                if (operation != null)
                {
                    foreach (var member in group)
                    {
                        // Every curve is tested against the member axis with a tolerance of 0.01.
                        // A curve crossing at two points gives two candidate operations.
                        var points = operationCurves.SelectMany(curve => curve.IntersectWith(member.Axis.Analytical, 0.01));
                        var pointOperations = new List<IOperation>();
                        foreach (var point in points)
                        {
                            // Each point gets its own duplicate, so the location set on one
                            // instance does not show on the others.
                            IOperation opInstance = operation.Duplicate();
                            // The location is the axis parameter at the hit point, not the 3D
                            // point itself.
                            opInstance.Location = member.Axis.ParameterAtPoint(point);

                            if (OperationCondition.Check(new MemberOperationPair(member, opInstance)))
                            { 
                                pointOperations.Add(opInstance); 
                            }
                        }
                        // New operations are appended to the member's existing ones. Nothing is
                        // removed, so running Execute twice adds the operations twice.
                        member.Operations.AddRange(pointOperations);
                    }
                }
            }
        }
        List<Line> GetOperationCurves(Region region)
        {
            List<Line2d> lines = new List<Line2d>();
            var rays = Generator.GetRays(region.Extents, new RayGenContext(region.Plane));
            foreach (var ray in rays)
            {
                // Each ray is intersected with the whole extents, not with single faces. The line
                // strategy chooses which lines to produce from those hits and the ray.
                var intersectionResult = new RayPSubIntersection(ray, region.Extents);
                lines.AddRange(LineStrategy.GetLines(intersectionResult.IntersectionResults, ray));
            }
            // Lines are built in 2D and lifted onto the region plane only here, after all rays are
            // processed.
            return lines.Select(l => l.To3d(region.Plane)).ToList();
        }

        /// <summary>
        /// Scaling is passed on to the generator and the line strategy, which are the only scaled
        /// parts here.
        /// </summary>
        public override void Scale(double factor)
        {
            Generator.Scale(factor);
            LineStrategy.Scale(factor);
        }
    }
}
