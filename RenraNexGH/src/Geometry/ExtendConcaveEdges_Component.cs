/*
 * Grasshopper component that runs the concave-edge extension operation on a planar subdivision and
 * outputs the result as a new planar subdivision on the same plane. The threshold and the
 * direction are optional. A given direction is first expressed in the subdivision's 2D plane
 * coordinates and then handed to the operation. The input's edge list goes into the operation, and
 * the result of Execute is wrapped again with a clone of the input plane.
 */
using System;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;

using STUDIO.GH.Components;

using RenraNexGH.Params;

using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;

namespace RenraNexGH.Geometry
{
    public class ExtendConcaveEdges_Component : STUDIOLicensedComponent
    {
        public ExtendConcaveEdges_Component() : base("Extend Concave Edges", "ExConc", "Extend edges at concave vertices", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision", GH_ParamAccess.item);
            pManager.AddNumberParameter("Threshold", "T", "Jam Offset", GH_ParamAccess.item, 0.5);
            pManager.AddVectorParameter("Extension Direction", "D", "Preffered Extension Direction", GH_ParamAccess.item);

            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision gh_psub = null;
            // These initial values matter only when an optional input yields nothing, since a
            // failed GetData leaves the variable as it was. The 0.5 matches the registered
            // default.
            double extensionThreshold = 0.5;
            Vector3d direction = Vector3d.Unset;

            if (!DA.GetData(0, ref gh_psub)) return;
            DA.GetData(1, ref extensionThreshold);
            DA.GetData(2, ref direction);

            Dcel<STUDIO.Core.Geometry.Point2d, Line2d> psub = gh_psub.Value;

            var operation = new ExtendConcaveEdges(psub, extensionThreshold);

            // Vector3d.Unset stands for "no direction supplied", in which case the operation's
            // preferred direction is not assigned here. With a world XY plane, an input of (2, 3,
            // 5) becomes the 2D vector (2, 3).
            if (direction != Vector3d.Unset)
            {
                // The direction is expressed along the plane's X and Y axes, so any component along
                // the plane normal is discarded.
                operation.PreferredExtensionDirection = new STUDIO.Core.Geometry.Vector2d(direction * gh_psub.Plane3d.XAxis, direction * gh_psub.Plane3d.YAxis);
            }

            var output = operation.Execute();

            var plane = gh_psub.Plane3d;

            // The result is wrapped in a PSub and paired with a Clone of the input's plane, so the
            // output is placed on the same plane as the input.
            DA.SetData(0, new GH_PlanarSubdivision(new PSub(output), plane.Clone()));
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E663A6D9-8093-45A9-82B5-0A47F2A04C67");
    }
}
