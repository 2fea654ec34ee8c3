/*
 * Face strategy that finds the cavities of a face, picks for each the first OpeningSetup whose
 * condition accepts it, and runs that setup on the cavity. Cavities with no accepting setup are
 * skipped. A face id missing from the builder's subdivision produces no work.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Regions.Strategies.Face;

namespace RenraNex.Regions.Strategies.Divide.Openings;

[Serializable]
[JsonDerivedType(typeof(OpeningsStrategy), $"{nameof(RenraNex)}.{nameof(Regions)}.{nameof(Strategies)}.{nameof(Divide)}.{nameof(Openings)}.{nameof(OpeningsStrategy)}")]
public class OpeningsStrategy : FaceStrategy
{
    public List<OpeningSetup> OpeningSetups { get; set; }

    public OpeningsStrategy(List<OpeningSetup> openingSetups)
    {
        // nameof(Openings) resolves to the namespace segment, so Name becomes "Openings".
        Name = nameof(Openings);
        OpeningSetups = openingSetups;

    }

    public override void Execute(Face2d face, IRegionBuilder rb)
    {
        var openings = GetOpenings(rb, face.Id);

        foreach (var cavityOpening in openings)
        {
            var edge = cavityOpening.Key;
            var opening = cavityOpening.Value;
            // A null value means no setup's condition accepted this cavity.
            if (opening == null) continue;
            opening.Execute(edge, rb);
        }
    }

    private Dictionary<PSubCavity, OpeningSetup?> GetOpenings(IRegionBuilder rb, Guid faceId)
    {

        var openings = new Dictionary<PSubCavity, OpeningSetup?>();
        // Returns an empty map rather than calling GetCavities for a face that is not in the
        // subdivision.
        if (!rb.PSub.Faces.Contains(faceId))
        {
            return openings;
        }


        // Cavities are added in ascending order of their top Y, taken as the largest origin Y
        // among their half-edges.
        foreach (var opening in GetCavities.Execute(rb.PSub, faceId).OrderBy(c => c.Max(e => e.Origin.Location.Y)))
        {
            // The first accepting setup wins, so list order sets priority. With no match, null is
            // stored and Execute skips that cavity.
            var setup = OpeningSetups.FirstOrDefault(s => s.Condition.Check(opening));
            openings.Add(opening, setup);
        }
        return openings;
    }

    public override void Scale(double factor)
    {
        // Scales every setup, and through them their conditions and edge strategies.
        OpeningSetups.ForEach(s => s.Scale(factor));
    }
}
