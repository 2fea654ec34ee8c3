/*
 * Grasshopper component that applies a MemberArray transform to one structure and outputs the
 * structure returned by Execute. It converts the input plane to the STUDIO plane type with
 * ToStudioPlane before handing it to the transform. When nothing is connected, the plane input
 * defaults to world XY.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Transforms;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;


namespace RenraNex.GH.Structures.Transform
{
    public class ArrayMembers_Component : STUDIOLicensedComponent
    {
        public ArrayMembers_Component()
            : base("Array Members", "Array", "Transform a structure into an array of members",
                  "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Transformed Structure", "S", "Transformed Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            // Plane.Unset is only a placeholder, because a failed GetData returns before the plane
            // is used and so Unset never reaches the transform.
            Plane plane = Plane.Unset;

            if(!DA.GetData(0, ref ghStructure)) { return; }
            if(!DA.GetData(1, ref plane)) { return; }

            // A structure wrapper with no value inside ends the solve with no output instead of
            // passing null to MemberArray.
            if (ghStructure?.Value == null) { return; };

            // The object initializer assigns the plane before Execute is called, so Execute runs
            // with it. The source structure is passed without a Duplicate call.
            Structure newStructure = new MemberArray(ghStructure.Value)
            {
                Plane = plane.ToStudioPlane()
            }.Execute();

            DA.SetData(0, new GH_Structure(newStructure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E61C5BF6-2155-4B63-B359-23B9C0C30DC7");
    }
}
