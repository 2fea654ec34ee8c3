/*
 * Creates a member-typed IntersectsCurve condition from a Rhino curve and a distance tolerance.
 * The curve is converted to the studio Curve type. When input T is left empty, the tolerance falls
 * back to the active document's absolute tolerance.
 */
using Grasshopper.Kernel;
using Rhino;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
  public class IntersectsCurve_Component : STUDIOLicensedComponent
  {
    public IntersectsCurve_Component() : base("(Member) Intersects Curve", "IntCrv", "Condition that tests whether a member is within tolerance of intersecting a curve", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to check intersection against", GH_ParamAccess.item);
      pManager.AddNumberParameter("Tolerance", "T", "maximum distance from the curve to be considered an intersection", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Condtion", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rhino.Geometry.Curve rCurve = null;
      // This is read before the inputs so it can act as the fallback. GetData on the optional T
      // input overwrites it only when a number is supplied, since that call's result is ignored.
      double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
      if (!DA.GetData(0, ref rCurve))
        return;
      DA.GetData(1, ref tolerance);
      Curve studCurve = rCurve?.ToStudioCurve();
      // The solve stops with no output if the conversion yields null, so the condition is never
      // built around a null curve.
      if (studCurve is null)
        return;

      var condition = new RenraNex.Conditions.Members.IntersectsCurve(studCurve, tolerance);
      // The output parameter is typed to Member, so the result goes into the generic
      // GH_Condition<Member> wrapper rather than the untyped one.
      DA.SetData(0, new GH_Condition<RenraNex.Members.Member>(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("0967CF29-E1CD-4748-9A2F-458557775022");
  }
}
