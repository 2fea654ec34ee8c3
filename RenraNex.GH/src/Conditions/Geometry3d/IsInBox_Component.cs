/*
 * Creates an IsInBox condition from a box, a partial-containment flag and a tolerance. Only a
 * missing box ends the iteration. The flag and tolerance reads ignore their result, so their
 * locals start at the same values as the registered defaults (false and 0.001) and keep them if a
 * read fails.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions.Geometry3d;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.Geometry3d
{
    public class IsInBox_Component : STUDIOLicensedComponent
    {
        public IsInBox_Component() : base("(Geometry3d) IsInBox", "InBox",
            "Condition that checks whether the bounding box of a 3d object is within the provided box",
            "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBoxParameter("Box", "B", "Box", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Allow Partial", "P", "Allow partially contained boxes", GH_ParamAccess.item, false);
            // This 0.001 has to stay in step with the 1e-3 local in SolveInstance, which is used
            // when the read fails.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, 0.001);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var box = Box.Unset;
            var allowPartial = false;
            var tolerance = 1e-3;

            if (!DA.GetData(0, ref box)) return;
            DA.GetData(1, ref allowPartial);
            DA.GetData(2, ref tolerance);

            // The Rhino box is converted to the STUDIO box type before it is stored in the
            // condition.
            var condition = new IsInBox(box.ToStudioBox(), allowPartial, tolerance);
            DA.SetData(0, new GH_Condition(condition));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("3E88EDEE-CAE1-4F17-83AF-A640AC243A2F");
    }
}
