/*
 * Abstract base for handlers that act on one cavity of a face. It holds a condition over the
 * cavity's half-edge list, used for choosing a handler, and leaves Execute to subclasses. A null
 * condition is replaced by a TrueCondition at construction, so callers can check Condition without
 * a null test.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Divide.Openings;
[JsonConverter(typeof(DiscriminatedConverter<OpeningSetup>))]
public abstract class OpeningSetup : IScalable
{
    public ICondition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>? Condition { get; set; }
    public OpeningSetup(ICondition<HalfEdgeList<Point2d,Line2d,Vertex2d,HalfEdge2d,Face2d>>? condition) 
    {
        Condition = condition ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>();
    }

    /// <summary>
    /// Being internal abstract, this can only be overridden by subclasses in the same assembly.
    /// </summary>
    internal abstract void Execute(PSubCavity pSubCavity, IRegionBuilder rb);

    /// <summary>
    /// Subclasses override this to scale their own strategies and then call base so the condition
    /// is scaled too.
    /// </summary>
    public virtual void Scale(double factor)
    {
        Condition.Scale(factor);
    }
}
