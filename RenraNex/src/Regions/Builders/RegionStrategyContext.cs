/*
 * Four holder classes that bundle the region builder with the data one pipeline stage works on.
 * The stages are: axes and member setup before building, one axis initializer with member setup,
 * and members plus modifiers after adding or after building. None has behavior beyond storing its
 * constructor arguments. Every property is settable, so a stage handler can replace any part of
 * the context it receives.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using STUDIO.Core.Geometry.Units;
using RenraNex.Regions;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
using RenraNex.Regions.Utility;
using System.Collections.Generic;

namespace RenraNex.Regions.Builders;

public class PreBuildContext
{
    public IRegionBuilder RegionBuilder { get; set; }
    public List<Line2d> Axes { get; set; }
    public MemberSetup MemberSetup { get; set; }
    public PreBuildContext(IRegionBuilder regionBuilder, List<Line2d> axes, MemberSetup memberSetup)
    {
        RegionBuilder = regionBuilder;
        Axes = axes;
        MemberSetup = memberSetup;
    }
}

public class InitializeAxisContext
{
    public IRegionBuilder RegionBuilder { get; set; }
    public IAxisInitializer Initializer { get; set; }
    public MemberSetup MemberSetup { get; set; }
    public InitializeAxisContext(IRegionBuilder regionBuilder, IAxisInitializer initializer, MemberSetup memberSetup)
    {
        RegionBuilder = regionBuilder;
        Initializer = initializer;
        MemberSetup = memberSetup;
    }
}

public class PostAddContext
{
    public IRegionBuilder RegionBuilder { get; set; }
    /// <summary>
    /// The list is stored by reference, so adding or removing members through this context changes
    /// the caller's list.
    /// </summary>
    public List<Members.Member> Members { get; set; }
    /// <summary>
    /// The constructor overwrites this `new()` default, so Modifiers holds exactly the list the
    /// caller passes, including null.
    /// </summary>
    public List<IMemberModifier> Modifiers { get; set; } = new();

    public PostAddContext(IRegionBuilder regionBuilder, List<Members.Member> members, List<IMemberModifier> modifiers)
    {
        RegionBuilder = regionBuilder;
        Members = members;
        Modifiers = modifiers;
    }
}

public class PostBuildContext
{
    public IRegionBuilder RegionBuilder { get; set; }
    public List<Members.Member> Members { get; set; }
    public List<IMemberModifier> Modifiers { get; set; } = new();

    public PostBuildContext(IRegionBuilder regionBuilder, List<Members.Member> members, List<IMemberModifier> modifiers)
    {
        RegionBuilder = regionBuilder;
        Members = members;
        Modifiers = modifiers;
    }
}
