/*
 * Adds punch operations wherever the given planes cut member axes, working on the result of
 * calling Duplicate on the input assembly. Only members that have no type or a StudMemberType are
 * visited. For each plane, the member's analytical axis is converted to a Rhino curve and
 * intersected with that plane. Every point hit becomes a Machine1dPunch of the given type, marked
 * as user-sourced and added straight to the member's Operations list. After all planes, the member
 * type, if it has one, finalizes the member's details, and the assembly is output in a new
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;
using RenraNex.Members;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;
using Rhino;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.MemberTypes;
using Assembly_GH = RenraNex.GH.Core.Params.GH_Assembly;
using RenraNex.Assemblies;
using RenraNex.Operations;

namespace RenraNexGH.Assemblies
{
  public class AddStudOperationsOnPlanes_Component : GH_Component
  {
    public AddStudOperationsOnPlanes_Component()
      : base("Add Stud Operations On Planes",
          "OpPln",
          "Adds a stud operation to members in an assembly anywhere the member intersects any of the provided planes",
          "RenraNex", "03_Assemblies")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Planes", "P", "Planes used to generate operation locations", GH_ParamAccess.list);
      pManager.AddTextParameter("Type", "T", "Type of operation to be added", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Assembly_GH assemblyGH = null;
      List<Rhino.Geometry.Plane> planes = new List<Rhino.Geometry.Plane>();
      string opType = String.Empty;

      if (!DA.GetData(0, ref assemblyGH)) return;
      if (!DA.GetDataList(1, planes)) return;
      if (!DA.GetData(2, ref opType)) return;


      IAssembly asm = assemblyGH.Value.Duplicate();

      double tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

      var members = asm.GetMembers().Where(m => m.MemberType == null || m.MemberType is StudMemberType);


      foreach (Member sm in members)
      {
        foreach (Rhino.Geometry.Plane plane in planes)
        {
          CurveIntersections intersections = Intersection.CurvePlane(sm.Axis.Analytical.ToRhinoCurve(), plane, tol);

          // A null result gives no points, so this plane is skipped for the member.
          if (intersections == null) continue;

          // Only point events count; an axis lying in the plane is an overlap and gets no punch.
          IEnumerable<STUDIO.Core.Geometry.Point3d> points = intersections
            .Where(i => i.IsPoint)
            .Select(i => i.PointA.ToStudioPoint3d());

          foreach (STUDIO.Core.Geometry.Point3d point in points)
          {
            // The normalised axis parameter locates the operation along the member; for example
            // 0.5 on an axis of length 2400 is 1200 from its start.
            double paramAtIn = sm.Axis.ParameterAtPoint(point);

            // The position passed is the axis parameter itself, not scaled by length, and the last
            // argument is an empty Guid.
            var op = new Machine1dPunch(opType, paramAtIn, OperationSource.User, Guid.Empty);
            sm.Operations.Add(op);
          }
        }

        // Called once per member after all its punches are in; members with no type skip it.
        sm.MemberType?.FinalizeDetails(sm);
      }

      Assembly_GH assemblyOut = new Assembly_GH(asm);

      DA.SetData(0, assemblyOut);
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.AddOperation;

    public override Guid ComponentGuid => new Guid("920F491F-B244-4D80-964E-1C5B568724AB");
  }
}
