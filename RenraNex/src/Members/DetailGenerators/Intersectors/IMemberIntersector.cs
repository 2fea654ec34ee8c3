/*
 * Tries to intersect a member within a tolerance, reporting success and the intersections found as
 * a list of doubles, and implementations go through the discriminated JSON converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Members.DetailGenerators.Intersectors
{
    [JsonConverter(typeof(DiscriminatedConverter<IMemberIntersector>))]
    public interface IMemberIntersector
    {
        bool TryGetIntersection(Member member,
             double tolerance,
             out List<double> intersections);
    }
}
