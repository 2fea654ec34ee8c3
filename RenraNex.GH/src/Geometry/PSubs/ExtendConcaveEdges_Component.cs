/*
 * Runs the `ExtendConcaveEdges` operation on a planar subdivision and outputs the result on the
 * same plane. The threshold defaults to 0.5. An optional 3D direction is reduced to a 2D direction
 * in the subdivision's own frame before it is handed to the operation. The operation works on the
 * core subdivision in 2D, and its result is wrapped in a new `PSub` and `GH_PSub` with a copy of
 * the input plane.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.Geometry.Subdivision.Operations;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using System;
using Vector2d = STUDIO.Core.Geometry.Vector2d;
using Vector3d = Rhino.Geometry.Vector3d;

namespace RenraNex.GH.Geometry.PSubs
{
  public class ExtendConcaveEdges_Component : STUDIOLicensedComponent
  {
    public ExtendConcaveEdges_Component() : base("Extend Concave Edges", "ExConc", "Extend edges at concave vertices", "STUDIO", "PSub")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
      // The default here matches the local initial value in `SolveInstance`, so an unconnected
      // input and the fallback agree.
      pManager.AddNumberParameter("Threshold", "T", "Threshold", GH_ParamAccess.item, 0.5);
      pManager.AddVectorParameter("Extension Direction", "D", "Preffered Extension Direction", GH_ParamAccess.item);

      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_PSub psub = null;
      double threshold = 0.5;
      // `Vector3d.Unset` marks "no direction given", because an optional input left unconnected
      // leaves the variable unchanged.
      Vector3d dir = Vector3d.Unset;

      if (!DA.GetData(0, ref psub)) return;
      DA.GetData(1, ref threshold);
      DA.GetData(2, ref dir);

      var op = new ExtendConcaveEdges(psub.Value, threshold);
      // Only a supplied direction overrides the operation's own default. For example, on the world
      // XY plane the direction (2, 1, 5) becomes (2, 1): the Z part is dropped and the vector is
      // not normalized.
      if (dir != Vector3d.Unset)
      {
        // The 3D vector's components along the plane's X and Y axes are taken as the 2D direction
        // in the PSub's frame.
        op.PreferredExtensionDirection = new Vector2d(dir * psub.Plane3d.XAxis, dir * psub.Plane3d.YAxis);
      }
      // The input subdivision is handed to the operation, and the executed result is what gets
      // wrapped as the new output.
      var psub_new = op.Execute();

      var plane = psub.Plane3d;
      // The output keeps the input plane because the operation's 2D coordinates are expressed in
      // that same frame.
      DA.SetData(0, new GH_PSub(new PSub(psub_new),plane.Clone()));
    }

    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("E663A6D9-8093-45A9-82B5-0A47F2A04C67");
  }
}
