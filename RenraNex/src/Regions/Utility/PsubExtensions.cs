/*
 * Chooses one half-edge next to a chosen vertex of a face's outer ring. That vertex is the origin
 * of the half-edge ranked first when the ring is sorted in descending order by the point comparer.
 * The half-edge leaving the vertex is returned if its destination has a smaller Y than the origin
 * of the half-edge entering it; otherwise the entering one is returned.
 */
using System;
using System.Linq;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Utility.Comparers;

namespace RenraNex.Regions.Utility;

public static class PSubExtensions
{
    public static Guid GetBottomHalfEdgeId(this PSub psub, Guid faceId)
    {
        var lowest = psub.Faces[faceId].OuterRing
            .OrderByDescending(he => he.Origin.Location, new TopDown_LeftToRight_Point2dComparer())
            .First();
        var previous = lowest.Prev;

        return lowest.Destination.Location.Y < previous.Origin.Location.Y
            ? lowest.Id
            : previous.Id;
    }
}
