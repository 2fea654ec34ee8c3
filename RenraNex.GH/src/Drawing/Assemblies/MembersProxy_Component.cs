/*
 * Turns a member drawing generator into an assembly drawing generator by wrapping it in
 * MembersProxy, so the members of each assembly are drawn with the given generator. The inherited
 * style and condition inputs come after this component's single input.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using MembersProxy = RenraNex.Drawings.Assemblies.MembersProxy;

namespace RenraNex.GH.Drawing.Assemblies
{
  public class MembersProxy_Component : AssemblyDrawingGeneratorComponentBase
  {
    /// <summary>
    /// One input here, so the decorator inputs added by the base class begin at index 1.
    /// </summary>
    protected override int BaseInputCount => 1;
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new System.Guid("6AE7D6C5-14E6-40F6-9BC0-B92289B3AD85");

    public MembersProxy_Component() : base("[Assembly] Members Proxy", "MemProx",
      "Draws the members of an assembly", "RenraNex.Drawings", "Assemblies")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new DrawingGenerator_Param<Member>(), $"Member Drawing Generator", $"G",
        $"Member drawing generator", GH_ParamAccess.item);
    }

    protected override IDrawingGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
    {
      GH_DrawingGenerator<Member> memberGenerator = new GH_DrawingGenerator<Member>();
      // A missing member generator returns null rather than building a proxy.
      if (!DA.GetData(0, ref memberGenerator)) return null;

      return new MembersProxy(memberGenerator.Value);
    }
  }
}
