/*
 * Builds a member condition that checks whether a member is furthest along a direction in its
 * assembly plane. The direction is reduced to its X and Y components. Together with an axis
 * evaluation parameter and a tolerance, it is passed to IsFurthestInAssemblyDirection.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
  public class IsFurthestInAssemblyDirection_Component : STUDIOLicensedComponent
  {
    public IsFurthestInAssemblyDirection_Component() : base("(Member) Is Furthest In Assembly Direction", "IsFar",
      "Condition that checks whether a member is the furthest in a direction relative to its assembly plane", "RenraNex",
      "Conditions")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Direction", "D", "Direction Vector relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
      pManager.AddNumberParameter("AxisEvaluationParameter", "P", "The parameter for a point along each member axis to use for the directional comparison", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("Tolerance", "T", "Tolerance to accept members", GH_ParamAccess.item, 0.001);
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var direction = Vector3d.Unset;
      // These locals repeat the registered defaults of 0.5 and 0.001, so an empty optional input
      // yields the same value whichever default applies.
      double axisEvaluationParameter = 0.5;
      double tolerance = 0.001;
      if (!DA.GetData(0, ref direction))
        return;
      DA.GetData(1, ref axisEvaluationParameter);
      DA.GetData(2, ref tolerance);

      // Z is dropped here: a direction of (1, 2, 5) becomes the 2D vector (1, 2), and a purely
      // vertical vector becomes (0, 0).
      var condition = new RenraNex.Conditions.Members.IsFurthestInAssemblyDirection(new STUDIO.Core.Geometry.Vector2d(direction.X, direction.Y),
        axisEvaluationParameter, tolerance);
      DA.SetData(0, new GH_Condition<RenraNex.Members.Member>(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("FC64E08E-6FBA-452C-85C2-0D70BB846D27");
  }
}
