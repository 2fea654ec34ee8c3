/*
 * Keyed Grasshopper component that lets the user pick one of five member-type classes from a named
 * option list and outputs an IsMemberTypeType condition built for that Type. Inputs and outputs
 * are registered and read by string key through ParamRegistry and ParamAccess rather than by
 * index. The keys used in the spec methods must therefore match the ones SolveInstance reads.
 */
using System;
using System.Drawing;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Components.Keyed.Specs;
using STUDIO.GH.Params;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.CRC.MemberTypes;
using RenraNex.Systems.HSS.MemberTypes;
using RenraNex.Systems.Strut.MemberTypes;
using Condition = RenraNex.Conditions.MemberTypes.IsMemberTypeType;

namespace RenraNex.GH.Conditions.MemberType;

public class IsMemberTypeType_Component : STUDIO.GH.Components.Keyed.KeyedComponent
{
    public IsMemberTypeType_Component()
        : base("(MemberType) Is Type", "MType", "Condition that checks if a member type is of a certain type.",
            "RenraNex", "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected sealed override void RegisterInputSpecs(ParamRegistry registry)
    {
        // Each option pairs a label with a factory that returns a System.Type, so choosing "HSS"
        // makes SolveInstance receive typeof(HssMemberType).
        registry.AddOption<Type>("Type", "T", "The type to check for.",
            new[] { Option.Factory<Type>("CRC", () => typeof(CrcMemberType)),
            Option.Factory<Type>("Generic", () => typeof(GenericMemberType)),
            Option.Factory<Type>("HSS", () => typeof(HssMemberType)),
            Option.Factory<Type>("Strut", () => typeof(StrutMemberType)),
            Option.Factory<Type>("Stud", () => typeof(StudMemberType)) });
    }

    protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
    {
        registry.AddCondition("Condition", "C", "Member Type Condition");
    }

    protected override void SolveInstance(ParamAccess access)
    {
        // The key "Type" must equal the name registered above; the ! only silences nullable
        // warnings and adds no runtime check.
        var type = access.Option<Type>("Type").Get()!;
        var condition = new Condition(type);
        access.SetOutput("Condition", new GH_Condition(condition));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("3c554756-8d9a-443f-a6b2-049b50cf5e73");
}
