/*
 * Abstract base for objects that produce one 2D ray per region, paired with the member setup that
 * builds a member along it and the ray-line strategy used to cut that ray. It is serialized
 * through InterfaceJsonConverter so stored JSON can restore the concrete subclass.
 */
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Regions.Utility;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.MemberGen;

[Serializable]
[JsonConverter(typeof(InterfaceJsonConverter<MemberGenerator>))]
public abstract class MemberGenerator : IScalable
{
    public MemberSetup MemberSetup { get; set; }
    public IRayLineStrategy RayLineStrategy { get; set; }

    protected MemberGenerator(MemberSetup memberSetup, IRayLineStrategy rayLineStrategy)
    {
        MemberSetup = memberSetup;
        RayLineStrategy = rayLineStrategy;
    }

    /// <summary>
    /// Implementations return the ray in the coordinates of the given region's plane, because
    /// callers pass it straight to the member pipeline for that region.
    /// </summary>
    public abstract Ray2d CreateRay(Region region);

    public abstract void Scale(double factor);
}
