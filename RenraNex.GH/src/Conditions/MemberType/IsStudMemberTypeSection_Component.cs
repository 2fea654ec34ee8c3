/*
 * Keyed Grasshopper component that offers the stud sections C, U and R as a named option and
 * outputs an IsStudMemberTypeSection condition for the chosen section. Registration and lookup use
 * the string keys "Section" and "Condition", which must stay identical across the spec methods and
 * SolveInstance.
 */
using System;
using System.Drawing;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Accessors;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Components.Keyed.Specs;
using STUDIO.GH.Params;
using RenraNex.Stud.MemberTypes;
using Condition = RenraNex.Conditions.Members.IsStudMemberTypeSection;

namespace RenraNex.GH.Conditions.MemberType;

public class IsStudMemberTypeSection_Component : STUDIO.GH.Components.Keyed.KeyedComponent
{
    public IsStudMemberTypeSection_Component()
        : base("(MemberType) Is Stud Section", "Sect",
            "Condition that checks if a member type is a certain stud section", "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected sealed override void RegisterInputSpecs(ParamRegistry registry)
    {
        // Option.Value binds each label directly to a StudSection value, so picking "U" yields
        // StudSection.U.
        registry.AddOption<StudSection>("Section", "S", "The stud section to check for.",
            new[] { Option.Value("C", StudSection.C),
            Option.Value("U", StudSection.U),
            Option.Value("R", StudSection.R) });
    }

    protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
    {
        registry.AddCondition("Condition", "C", "MemberType condition");
    }

    protected override void SolveInstance(ParamAccess access)
    {
        // The selected value is passed unchanged into the condition constructor; the ! only
        // affects nullable analysis.
        var sectionEnum = access.Option<StudSection>("Section").Get()!;
        var condition = new Condition(sectionEnum);
        access.SetOutput("Condition", new GH_Condition(condition));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("af6a03b8-5436-48de-93e6-4f1a38eedef4");
}
