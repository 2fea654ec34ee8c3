/*
 * Adds stud operations wherever the given curves cross member axes. It calls Duplicate on the
 * input assembly and works on that result, visiting only members that have no type or a
 * StudMemberType. Every point where a curve meets a member's axis becomes a StudOperation of the
 * given type. After all curves, the member's type, if it has one, updates its operations, and the
 * assembly goes out in a new wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;
using Rhino;
using STUDIO.GH.Components;
using RenraNexGH.Params;
using RenraNex.Assemblies;

namespace RenraNexGH.Assemblies
{
  public class AddStudOperationsOnCurves_Component : STUDIOLicensedComponent
  {
    public AddStudOperationsOnCurves_Component()
      : base("Add Stud Operations On Curves",
          "OpCrv",
          "Adds a stud operation to members in an assembly anywhere the member intersects any of the provided curves",
          "RenraNex", "03_Assemblies")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param<IAssembly>(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curves", "C", "Curves used to generate operation locations", GH_ParamAccess.list);
      pManager.AddTextParameter("Type", "T", "Type of operation to be added", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param<IAssembly>(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Assembly_GH assemblyGH = null;
      List<Rhino.Geometry.Curve> curves = new List<Rhino.Geometry.Curve>();
      string opType = String.Empty;

      if (!DA.GetData(0, ref assemblyGH)) return;
      if (!DA.GetDataList(1, curves)) return;
      if (!DA.GetData(2, ref opType)) return;


      IAssembly asm = assemblyGH.Value.Duplicate();

      // The document's absolute tolerance serves as both the intersection tolerance and the
      // overlap tolerance below.
      double tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

      var members = asm.GetMembers().Where(m=> m.MemberType == null || m.MemberType is StudMemberType);

      foreach (Member sm in members)
      {
        foreach (Rhino.Geometry.Curve curve in curves)
        {

          Rhino.Geometry.Curve axis = sm.Axis.ToCurve();

          // Only point events count, so a curve that runs along an axis for a stretch gives an
          // overlap and no operation there. One curve can still give several points.
          IEnumerable<STUDIO.Core.Geometry.Triple> points = Intersection
            .CurveCurve(curve, axis, tol, tol)
            .Where(i => i.IsPoint)
            .Select(i => i.PointA.ToTriple());

          foreach (STUDIO.Core.Geometry.Triple point in points)
          {
            // The position is the axis parameter scaled by the axis length. For example, a
            // parameter of 0.25 on an axis 3000 long gives 750.
            double paramAtIn = sm.Axis.ParameterAtPoint(point) * sm.Axis.Length;

            var op = new StudOperation(opType, paramAtIn);
            sm.AddOperation(op);
          }
        }

        // Runs once per member after all curves, and is skipped for members with no type.
        sm.MemberType?.UpdateMemberOperations(sm);
      }

      Assembly_GH assemblyOut = new Assembly_GH(asm);

      DA.SetData(0, assemblyOut);
    }

    protected override Bitmap Icon => RenraNexGH_Resources.AddOperation;

    public override Guid ComponentGuid => new Guid("3FC40F27-59C4-4F58-831F-C4070166C5EE");
  }
}
