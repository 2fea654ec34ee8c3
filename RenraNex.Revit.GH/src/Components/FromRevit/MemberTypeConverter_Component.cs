/*
 * Grasshopper component that builds a converter whose results are IMemberType values, configured
 * by a single member type input. The chosen member type is passed to MemberTypeConverter, and each
 * result is wrapped as GH_MemberType.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components.Keyed;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Revit.GH.Components.Base;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using System;

namespace RenraNex.Revit.GH.Components.FromRevit
{
  public class MemberTypeConverter_Component : ConverterComponent<IMemberType>
  {
    public override Guid ComponentGuid => new Guid("49a70b9e-dadf-4e00-a9ba-1648fd7fe95c");
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public MemberTypeConverter_Component() : base("MemberType Converter", "MTConv",
        "Convert a structural framing element to a member type",
        "RenraNex.Revit", "Converters")
    {

    }

    protected override void RegisterConverterInputParams(ParamRegistry registry)
    {
      // The name "MemberType" registered here is the one CreateTypedConverter reads, so both must
      // change together.
      registry.AddMemberType("MemberType", "MT", "MemberType to convert to");
    }

    protected override IConverter<IMemberType> CreateTypedConverter(STUDIO.GH.Components.Keyed.ParamAccess access, Document doc)
    {
      // If reading the MemberType input records an error on access, null is returned instead of a
      // converter.
      var memberType = access.MemberType("MemberType").Get(false);
      if (access.HasErrors) return null;

      return new MemberTypeConverter(memberType);
    }

    protected override IGH_Goo CreateTypedResultGoo(IMemberType result)
    {
      return new GH_MemberType(result);
    }
  }
}
