/*
 * Creates a member-typed IntersectsPlane condition from a plane and a distance tolerance. The
 * Rhino plane is converted to the studio plane type. When T has no value, the tolerance falls back
 * to the active document's absolute tolerance.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
  public class IntersectsPlane_Component : STUDIOLicensedComponent
  {
    public IntersectsPlane_Component() : base("(Member) Intersects Plane", "IntPln", "Condition that tests whether a member is within tolerance of intersecting a plane", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Plane to check intersection against", GH_ParamAccess.item);
      pManager.AddNumberParameter("Tolerance", "T", "maximum distance from the plane to be considered an intersection", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Condtion", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The plane is read into a GH_Plane wrapper, and its Value is converted after the required
      // input is confirmed below.
      var rPlane = new GH_Plane();
      double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
      if (!DA.GetData(0, ref rPlane))
        return;
      // The return value is ignored, so an empty T leaves the document tolerance in place.
      DA.GetData(1, ref tolerance);
      var studPlane = rPlane.Value.ToStudioPlane();

      var condition = new RenraNex.Conditions.Members.IntersectsPlane(studPlane, tolerance);
      // The output is typed to members, so it uses GH_Condition<Member> to match the registered
      // Condition_Param<Member>.
      DA.SetData(0, new GH_Condition<RenraNex.Members.Member>(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("37C3B284-6A5B-4CBF-B4FA-EC86BC4529D2");
  }
}
