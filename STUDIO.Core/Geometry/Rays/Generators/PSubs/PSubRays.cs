// Generators that apply a face or half-edge generator over a whole PSub.
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.Rays.Generators.PSubs
{
    /// <summary>Rays of the face generator on every solid face of the PSub that passes the condition.</summary>
    public class PSubFaceRays : IRayGenerator<PSub>
    {
        public IRayGenerator<Face2d> Generator { get; set; }
        public ICondition<Face2d> Condition { get; set; }

        public PSubFaceRays() { }
        public PSubFaceRays(IRayGenerator<Face2d> generator, ICondition<Face2d> condition)
        {
            Generator = generator;
            Condition = condition;
        }

        public IEnumerable<Ray2d> GetRays(PSub item, RayGenContext context) =>
            item.Faces.Where(f => !f.IsVoid && !f.IsUnbounded && (Condition == null || Condition.Check(f)))
                .SelectMany(f => Generator.GetRays(f, context)).ToList();

        public void Scale(double factor) { Generator?.Scale(factor); Condition?.Scale(factor); }
        public override string ToString() => $"PSub Face Rays ({Generator})";
    }

    /// <summary>Rays of the half-edge generator on every half-edge of a solid face that passes the condition (edges bordering void are left out).</summary>
    public class PSubEdgeRays : IRayGenerator<PSub>
    {
        public IRayGenerator<HalfEdge2d> Generator { get; set; }
        public ICondition<HalfEdge2d> Condition { get; set; }

        public PSubEdgeRays() { }
        public PSubEdgeRays(IRayGenerator<HalfEdge2d> generator, ICondition<HalfEdge2d> condition)
        {
            Generator = generator;
            Condition = condition;
        }

        public IEnumerable<Ray2d> GetRays(PSub item, RayGenContext context) =>
            item.HalfEdges.Where(h => !h.IncidentFace.IsVoid && (Condition == null || Condition.Check(h)))
                .SelectMany(h => Generator.GetRays(h, context)).ToList();

        public void Scale(double factor) { Generator?.Scale(factor); Condition?.Scale(factor); }
        public override string ToString() => $"PSub Edge Rays ({Generator})";
    }
}
