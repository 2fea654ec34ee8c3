/*
 * Grasshopper component that builds a converter whose results are Member values. It starts from
 * MemberConverter.Default() and swaps in any of four optional sub-converters the user wires in:
 * normal, member type, and X and Y justification. Unwired ones keep their defaults, and each
 * result is wrapped as GH_Member for output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using System;

namespace RenraNex.Revit.GH.Components.FromRevit
{
  public class MemberConverter_Component : ConverterComponent<Member>
  {
    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("f6f90d39-fdc6-4409-8479-b3488a59c6b0");

    public MemberConverter_Component() : base("Member Converter", "MemConv",
        "Convert a structural framing element to a member",
        "RenraNex.Revit", "Converters")
    {


    }

    /// <summary>
    /// CreateTypedConverter reads these inputs using the same name strings, so a rename must be
    /// made in both places.
    /// </summary>
    protected override void RegisterConverterInputParams(STUDIO.GH.Components.Keyed.ParamRegistry registry)
    {
      registry
          .Add<Converter_Param<STUDIO.Core.Geometry.Vector3d>>("Normal Converter", "N", "Normal Converter")
          .Optional();
      registry
          .Add<Converter_Param<IMemberType>>("Member Type Converter", "MT", "Member Type Converter")
          .Optional();
      // X and Y justification share the converter type JustificationSpec, so only their names tell
      // them apart when read back.
      registry
          .Add<Converter_Param<JustificationSpec>>("X Justification Converter", "XJ", "X Justification Converter")
          .Optional();
      registry
          .Add<Converter_Param<JustificationSpec>>("Y Justification Converter", "YJ", "Y Justification Converter")
          .Optional();
    }

    protected override IConverter<Member> CreateTypedConverter(STUDIO.GH.Components.Keyed.ParamAccess access, Autodesk.Revit.DB.Document doc)
    {
      // Each TryGet below replaces a default sub-converter only when that optional input yields a
      // value. For example, wiring only MT keeps the default normal and justification converters.
      var conv = MemberConverter.Default();

      if (access.Item<GH_Converter<STUDIO.Core.Geometry.Vector3d>, IConverter<STUDIO.Core.Geometry.Vector3d>>("Normal Converter").TryGet(out var normalConv))
        conv.NormalConverter = normalConv;

      if (access.Item<GH_Converter<IMemberType>, IConverter<IMemberType>>("Member Type Converter").TryGet(out var memberTypeConv))
        conv.MemberTypeConverter = memberTypeConv;

      if (access.Item<GH_Converter<JustificationSpec>, IConverter<JustificationSpec>>("X Justification Converter").TryGet(out var xJusConv))
        conv.XJustificationConverter = xJusConv;

      if (access.Item<GH_Converter<JustificationSpec>, IConverter<JustificationSpec>>("Y Justification Converter").TryGet(out var yJusConv))
        conv.YJustificationConverter = yJusConv;

      return conv;
    }

    protected override IGH_Goo CreateTypedResultGoo(Member result)
    {
      return new GH_Member(result);
    }
  }
}
