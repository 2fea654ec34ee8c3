/*
 * Grasshopper component that finds one face of a planar subdivision by its Guid and returns the
 * face's boundaries as Rhino curves. The ID text is parsed and looked up with TryGetFace. The
 * outer ring and each inner ring then go through GetCycleWithoutTails and are mapped with the
 * goo's Plane3d into polyline curves.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using RenraNexGH.Params;
using System;
using System.Drawing;
using System.Linq;
using GeomConvert = STUDIO.RhinoCommon.Extensions.GeometryConversions;


namespace RenraNexGH.Geometry
{
    public class DeconstructFace_Component
        : STUDIOLicensedComponent
    {
        public DeconstructFace_Component()
            : base("Deconstruct Face", "DeFace", "Deconstruct a planar subdivision face", "RenraNex", "08_Geometry")
        { }

        #region Method

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision containing item", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of face to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Outer Boundary", "O", "Outer boundary of face", GH_ParamAccess.item);
            pManager.AddCurveParameter("Inner Boundaries", "I", "Inner boundaries of face", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision planarSubdivision_GH = null;
            string stringGuid = string.Empty;

            if (!DA.GetData(0, ref planarSubdivision_GH)) { return; }
            if (!DA.GetData(1, ref stringGuid)) { return; }

            // The ID arrives as text, so a string that cannot be parsed stops the solve with an
            // error before any lookup.
            if (!Guid.TryParse(stringGuid, out Guid guid))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{stringGuid}'");
                return;
            }

            // A well-formed Guid that matches no face in this subdivision is also reported as an
            // error.
            if (!planarSubdivision_GH.Value.TryGetFace(guid, out var face))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to find face with Guid '{stringGuid}'");
                return;
            }

            // A face with no outer ring sets a null item on O instead of skipping the output.
            if (face.OuterRing != null)
            {
                // Ring points are converted together with the goo's Plane3d, which places the
                // curve in 3D.
                DA.SetData(0, GeomConvert.ToRhinoPolyline(face.OuterRing.GetCycleWithoutTails(), planarSubdivision_GH.Plane3d).ToPolylineCurve());
            }
            else
            {
                DA.SetData(0, null);
            }
            
            if (face.InnerRings != null)
            {
                DA.SetDataList(1, face.InnerRings.Select(r => GeomConvert.ToRhinoPolyline(r.GetCycleWithoutTails(), planarSubdivision_GH.Plane3d).ToPolylineCurve()));

            }
            else
            {
                DA.SetData(1, null);
            }

        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2AA8BE62-693D-4501-BE92-0D0441999584");

        #endregion
    }

}
