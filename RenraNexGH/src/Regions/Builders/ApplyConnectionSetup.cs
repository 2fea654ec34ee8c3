/*
 * Builds a region member modifier that controls which member-to-member connections get created.
 * Four optional condition inputs cover members in the same face, on edges of the same face, on
 * edges of other faces and in other faces. A missing condition falls back to a TrueCondition. The
 * four are packed into a ConnectionSetup and wrapped as the component's single modifier output.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Utility.Extensions;
using STUDIO.GH.Components;
using STUDIO.GH.Utility.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Regions.Builders.Modifiers;
using System.Drawing;
using RenraNex.GH.Core.Params.MemberConnection;
using RenraNex.Regions.Utility;
using Grasshopper.Kernel;

namespace RenraNexGH.Regions.Builders
{
  public class ApplyConnectionSetup : STUDIOLicensedComponent
  {
    public ApplyConnectionSetup() : base("[MOD] Connection Setup",
          "ConSetup",
          "Controls which connections get created for a region member",
          "RenraNex",
          "04_Regions")
    {
    }

    /// <summary>
    /// Places the component in the seventh group of its Grasshopper tab panel, the same group as
    /// the other region modifier components here.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.septenary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face", "F", "Condition to determine whether to connect with members in the same face.", GH_ParamAccess.item);
      pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face Edges", "E", "Condition to determine whether to connect with members on edges in the same face.", GH_ParamAccess.item);
      pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Edges", "OE", "Condition to determine whether to connect with members on edges in other faces.", GH_ParamAccess.item);
      pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Faces", "OF", "Condition to determine whether to connect with members in other faces.", GH_ParamAccess.item);

      // All four inputs are optional so the component solves with none connected, and the fallback
      // in SolveInstance then supplies a condition for each.
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Condition<MemberConnectionPair> sameFace = new GH_Condition<MemberConnectionPair>();
      GH_Condition<MemberConnectionPair> sameFaceEdges = new GH_Condition<MemberConnectionPair>();
      GH_Condition<MemberConnectionPair> otherEdges = new GH_Condition<MemberConnectionPair>();
      GH_Condition<MemberConnectionPair> otherFaces = new GH_Condition<MemberConnectionPair>();

      // The return values are ignored. Whether a condition was supplied is judged below only from
      // the wrapper and its Value.
      DA.GetData(0, ref sameFace);
      DA.GetData(1, ref sameFaceEdges);
      DA.GetData(2, ref otherEdges);
      DA.GetData(3, ref otherFaces);

      // If either the wrapper or its Value is null, that category gets a new TrueCondition. For
      // example, with only F connected, the other three categories all use TrueCondition.
      ConnectionSetup setup = new ConnectionSetup
      {
        SameFace = sameFace?.Value ?? new TrueCondition<MemberConnectionPair>(),
        SameFaceEdges = sameFaceEdges?.Value ?? new TrueCondition<MemberConnectionPair>(),
        OtherEdges = otherEdges?.Value ?? new TrueCondition<MemberConnectionPair>(),
        OtherFaces = otherFaces?.Value ?? new TrueCondition<MemberConnectionPair>()
      };

      // The full name is needed because this component shares the ApplyConnectionSetup name with
      // the modifier class it wraps.
      DA.SetData(0, new GH_RegionMemberModifier(new RenraNex.Regions.Builders.Modifiers.ApplyConnectionSetup(setup)));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    /// <summary>
    /// Grasshopper finds the component in saved definitions by this GUID, so it must stay fixed.
    /// </summary>
    public override System.Guid ComponentGuid => new System.Guid("E6D6D03E-658F-4CFE-8635-D061594F396B");
  }



}
