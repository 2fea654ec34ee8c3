using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Regions.Strategies.Face.MemberGen;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face;

/// <summary>
/// Builds members along lines supplied by member generators, grouped by the face they cross.
/// </summary>
[Serializable]
[JsonDerivedType(typeof(MemberGeneratorFill), "RenraNex.Regions.Strategies.Face.MemberGeneratorFill")]
public class MemberGeneratorFill : FaceStrategy
{
    /// <summary>
    /// This holds for each face the hits from every generator. It is filled in BeforeExecute and
    /// cleared in AfterExecute, so Execute works only between those two calls.
    /// </summary>
    private Dictionary<Guid, List<(MemberGenerator MemberGenerator, RayRegionFaceIntersectionResult RayRegionFaceIntersectionResult)>>? _intersectorResult;

    public List<MemberGenerator> MemberGenerators { get; set; } = [];

    [JsonConstructor]
    public MemberGeneratorFill() { }

    public MemberGeneratorFill(List<MemberGenerator> memberGenerators)
    {
        Name = "Member Generator Fill";
        MemberGenerators = memberGenerators;
    }

    public override void BeforeExecute(Region region)
    {
        base.BeforeExecute(region);

        // Every face gets an entry, even an empty one, so the lookup in Execute finds each face
        // id.
        _intersectorResult = region.Extents.Faces.ToDictionary(f => f.Id, f => new List<(MemberGenerator MemberGenerator, RayRegionFaceIntersectionResult RayRegionFaceIntersectionResult)>());

        var intersector = new RayRegionIntersector(region, true, true);

        foreach (var member in MemberGenerators)
        {
            // All rays go through one intersector, so results for every generator are gathered
            // before any face runs.
            var result = intersector.AddRay(member.CreateRay(region), member.RayLineStrategy);

            foreach (var faceIntersection in result)
            {
                _intersectorResult[faceIntersection.Key].Add((member, faceIntersection.Value));
            }
        }
    }

    public override void Execute(IFace<Point2d, Line2d> component, Region region)
    {
        // When called outside the Before/After cycle, nothing is built.
        if (_intersectorResult == null)
        {
            return;
        }

        foreach (var (MemberGenerator, RayRegionFaceIntersectionResult) in _intersectorResult[component.Id])
        {
            var faceLines = RayRegionFaceIntersectionResult.FaceLines;
            foreach (var faceLine in faceLines)
            {
                var member = MemberGenerator.MemberSetup.Build(faceLine, region);
                MemberGenerator.MemberSetup.AddMemberOnComponent(component, member, region);
            }

            var faceEdgeLines = RayRegionFaceIntersectionResult.FaceEdgeLines;
            foreach (var faceEdgeLine in faceEdgeLines)
            {
                var member = MemberGenerator.MemberSetup.Build(faceEdgeLine.Line, region);
                // Edge hits are attached to the half-edge, not to the face.
                MemberGenerator.MemberSetup.AddMemberOnComponent(region.Extents.HalfEdges[faceEdgeLine.Id], member, region);
            }
        }
    }

    public override void AfterExecute(Region region)
    {
        base.AfterExecute(region);

        _intersectorResult = null;
    }

    public override void Scale(double factor)
    {
        foreach (var line in MemberGenerators)
        {
            line.Scale(factor);
        }
    }
}
