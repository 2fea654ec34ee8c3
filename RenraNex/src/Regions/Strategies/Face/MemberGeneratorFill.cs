/*
 * Face strategy that places one member per configured generator. Each generator supplies its own
 * ray, its own cutting strategy and its own member setup. The member pipeline then trims that ray
 * to the face being processed. Scaling goes to each generator.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Conditions.Identifiables;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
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

[Serializable]
[JsonDerivedType(typeof(MemberGeneratorFill), "RenraNex.Regions.Strategies.Face.MemberGeneratorFill")]
public class MemberGeneratorFill : FaceStrategy
{
    public List<MemberGenerator> MemberGenerators { get; set; } = [];

    /// <summary>
    /// The JSON constructor leaves Name unset and starts with an empty generator list; Name is
    /// assigned only by the other constructor.
    /// </summary>
    [JsonConstructor]
    public MemberGeneratorFill() { }

    public MemberGeneratorFill(List<MemberGenerator> memberGenerators)
    {
        Name = "Member Generator Fill";
        MemberGenerators = memberGenerators;
    }

    /// <summary>
    /// Each generator's ray is cut to this face (and to the member axes already in it) by the member
    /// pipeline, as MembersOnRays does.
    /// </summary>
    public override void Execute(Face2d component, IRegionBuilder rb)
    {
        foreach (var generator in MemberGenerators)
        {
            // The ray is built from rb.Region rather than the face, so every face of the region
            // receives the same ray. The HasId condition holding only this face's id limits the
            // cut to this face. The two true flags are passed as given to RayAxisInitializer.
            generator.MemberSetup.BuildAndAdd(new RayAxisInitializer(generator.CreateRay(rb.Region), generator.RayLineStrategy, true, true, new HasId([component.Id])), rb);
        }
    }

    public override void Scale(double factor)
    {
        foreach (var generator in MemberGenerators)
        {
            generator.Scale(factor);
        }
    }
}
