// Older namespace of the ray line strategies, still used by kept code; each type is the current one.
namespace STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies
{
    /// <summary>
    /// Tags the older interface for polymorphic JSON through the discriminated converter; it adds
    /// no members, so any type implementing it is also a current strategy.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(STUDIO.Core.Serialization.Discriminated.DiscriminatedConverter<IRayLineStrategy>))]
    public interface IRayLineStrategy : STUDIO.Core.Geometry.Rays.LineStrategies.IRayLineStrategy { }

    /// <summary>
    /// Each class below only inherits its current strategy and adds the older interface; its
    /// constructors pass their arguments to the base unchanged.
    /// </summary>
    public class Complete : STUDIO.Core.Geometry.Rays.LineStrategies.Complete, IRayLineStrategy
    {
        public Complete() { }
        public Complete(bool includeOrigin) : base(includeOrigin) { }
    }

    /// <summary>
    /// No constructors are declared, so only the implicit parameterless one exists.
    /// </summary>
    public class SpanOrigin : STUDIO.Core.Geometry.Rays.LineStrategies.SpanOrigin, IRayLineStrategy
    {
    }

    public class FirstPositive : STUDIO.Core.Geometry.Rays.LineStrategies.FirstPositive, IRayLineStrategy
    {
        public FirstPositive() { }
        public FirstPositive(bool areRaysBounded) : base(areRaysBounded) { }
    }

    public class XPositive : STUDIO.Core.Geometry.Rays.LineStrategies.XPositive, IRayLineStrategy
    {
        public XPositive() { }
        public XPositive(int n, bool inclusive = false) : base(n, inclusive) { }
    }

    public class FixedLength : STUDIO.Core.Geometry.Rays.LineStrategies.FixedLength, IRayLineStrategy
    {
        public FixedLength() { }
        public FixedLength(double length, bool stopAtIntersection) : base(length, stopAtIntersection) { }
    }
}
