/*
 * Grasshopper component that passes a structure through a MemberArray operation placed on a chosen
 * plane and outputs the structure it returns. SolveInstance reads the structure and plane, rejects
 * a missing or empty wrapper, converts the Rhino plane into the library's plane type, sets it on
 * the MemberArray before Execute, and wraps the result in a new GH_Structure.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Objects;
using RenraNex.Structures;
using STUDIO.GH.Components;
using RenraNexGH.Projects;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Transforms;
using RenraNex.Utility;
using RenraNex.Frames;
using Rhino;

namespace RenraNexGH.Structures.Transform
{
    public class ArrayMembers_Component : STUDIOLicensedComponent
    {
        public ArrayMembers_Component()
          : base("Array Members", "Array",
              "Transform a structure into an array of members",
              "RenraNex", "05_Structures")
        { }

        /// <summary>
        /// Places the component in the fourth exposure group of the 05_Structures panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The plane defaults to World XY, so it only needs to be wired to place the array
            // elsewhere.
            pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item, Plane.WorldXY);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Transformed Structure", "S", "Transformed Structure", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            // Plane.Unset is only a placeholder; GetData either replaces it or the solve returns.
            Plane plane = Plane.Unset;

            if (!DA.GetData(0, ref structure)) { return; }
            if (!DA.GetData(1, ref plane)) { return; }
            // A wrapper whose Value is null, or a null wrapper, ends the solve with no output
            // instead of reaching MemberArray.
            if (structure?.Value is null) { return; }

            var memberArray = new MemberArray(structure.Value);

            // The plane must be set before Execute, since Execute is what builds the result from
            // the current MemberArray settings.
            memberArray.Plane = plane.ToStudioPlane();
            var newStructure = memberArray.Execute();
            // Output is the structure returned by Execute, wrapped afresh rather than reusing the
            // input wrapper.
            DA.SetData(0, new GH_Structure(newStructure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("E61C5BF6-2155-4B63-B359-23B9C0C30DC7");
    }
}
