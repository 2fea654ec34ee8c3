/*
 * Looks up one face of a PSub by its Guid, given as text, and outputs its outer and inner
 * boundaries as 3D polyline curves. Inputs are checked in this order: the PSub, then the ID text,
 * then parsing the Guid, then finding the face. Any failure ends the solve, and the last two also
 * report an error. Each boundary ring is reduced to its cycle with GetCycleWithoutTails and placed
 * onto the PSub's stored plane.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Linq;

namespace RenraNexGH.Geometry.PSubs
{
    public class DeconstructFace_Component : STUDIOLicensedComponent
    {
        public DeconstructFace_Component() : base("Deconstruct Face", "DeFace", "Deconstruct a planar subdivision face", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub containing item", GH_ParamAccess.item);
            // The ID arrives as text, such as the Face IDs list from Deconstruct PSub, and is
            // parsed back into a Guid.
            pManager.AddTextParameter("ID", "ID", "ID of face to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Outer Boundary", "O", "Outer boundary of face", GH_ParamAccess.item);
            pManager.AddCurveParameter("Inner Boundaries", "I", "Inner boundaries of face", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = null;
            string id_s = string.Empty;

            if (!DA.GetData(0, ref planarSubdivision_GH))
                return;

            if (!DA.GetData(1, ref id_s))
                return;

            // Text that is not a valid Guid stops the solve here, before any lookup.
            if (!Guid.TryParse(id_s, out Guid id))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{id_s}'");
                return;
            }

            if (!planarSubdivision_GH.Value.TryGetFace(id, out var face))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to find face with Guid '{id_s}'");
                return;
            }

            // A face may have no outer ring. In that case the outer boundary output is set to
            // null.
            if (face.OuterRing != null)
            {
                // The ring's 2D cycle is turned into a polyline on the PSub's plane and then into
                // a PolylineCurve.
                DA.SetData(0, face.OuterRing.GetCycleWithoutTails().ToRhinoPolyline(planarSubdivision_GH.Plane3d).ToPolylineCurve());
            }
            else
            {
                DA.SetData(0, null);
            }

            if (face.InnerRings != null)
            {
                // Outputs one curve per inner ring, in the order InnerRings returns them.
                DA.SetDataList(1, face.InnerRings.Select(r => r.GetCycleWithoutTails().ToRhinoPolyline(planarSubdivision_GH.Plane3d).ToPolylineCurve()));
            }
            else
            {
                // A null InnerRings gives a null item on this list output, not an empty list.
                DA.SetData(1, null);
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2AA8BE62-693D-4501-BE92-0D0441999584");
    }
}
