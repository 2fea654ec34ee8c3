/*
 * Runs the ExtendConcaveEdges operation on a PSub and outputs the result as a new GH_PSub on the
 * same plane. The threshold defaults to 0.5 and is passed straight to the operation. An optional
 * 3D preferred direction is converted into the PSub's 2D frame before Execute runs. The result of
 * Execute is passed to a PSub constructor and paired with the input's plane. Later components
 * therefore map its 2D coordinates back into the same 3D position.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Geometry.PSubs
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
            // The default of 0.5 here and the local value of 0.5 in SolveInstance keep the
            // threshold at 0.5 when nothing is supplied.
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
            GH_PSub? planarSubdivision_GH = null;
            double threshold = 0.5;
            // Vector3d.Unset marks a missing direction input, and in that case
            // PreferredExtensionDirection is not set.
            Vector3d preferreDirection = Vector3d.Unset;

            if (!DA.GetData(0, ref planarSubdivision_GH))
                return;

            DA.GetData(1, ref threshold);
            DA.GetData(2, ref preferreDirection);

            ExtendConcaveEdges extendConcaveEdges_SOp = new ExtendConcaveEdges(planarSubdivision_GH.Value, threshold);

            if (preferreDirection != Vector3d.Unset)
            {
                // X and Y are measured along the plane's own axes, so they match the PSub's 2D frame.
                Plane psubPlane = planarSubdivision_GH.Plane3d;
                // The dot products keep only the in-plane parts, and the vector is not normalised.
                // For example, on the world XY plane the direction (1, 1, 5) becomes (1, 1), and
                // its normal component is dropped.
                extendConcaveEdges_SOp.PreferredExtensionDirection = new STUDIO.Core.Geometry.Vector2d(preferreDirection * psubPlane.XAxis, preferreDirection * psubPlane.YAxis);
            }

            var newPSub = extendConcaveEdges_SOp.Execute();

            Plane copyOfPlane = planarSubdivision_GH.Plane3d;

            // The output wrapper pairs the new PSub with the input's plane, so its coordinates are
            // read in the same frame as the input.
            DA.SetData(0, new GH_PSub(new STUDIO.Core.Geometry.Subdivision.PSub(newPSub), copyOfPlane.Clone()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E663A6D9-8093-45A9-82B5-0A47F2A04C67");
    }
}
