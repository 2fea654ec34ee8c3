/*
 * Grasshopper component that builds a 3d-geometry condition testing whether an object's bounding
 * box lies within a given box. The box is required. The partial-containment flag and the tolerance
 * are optional reads whose failures are ignored. All three values are passed to IsInBox after the
 * box is converted into the core library's box type, and the wrapped condition goes to the single
 * output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions.Geometry3d;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Geometry3d
{
    /// <summary>
    /// IsInBox component
    /// </summary>
    public class IsInBox_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// constructor
        /// </summary>
        public IsInBox_Component() : base("(Geometry3d) IsInBox", "InBox", "Condition that checks whether the bounding box of a 3d object is within the provided box", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Has no default, so an unconnected box stops the solve before any condition is built.
            pManager.AddBoxParameter("Box", "B", "Box", GH_ParamAccess.item);
            // Defaults to false, so by default only fully contained objects are meant to pass.
            pManager.AddBooleanParameter("Allow Partial", "P", "Allow partially contained boxes", GH_ParamAccess.item, false);
            // The 0.001 default equals the local starting value of 1e-3, so the tolerance is the
            // same whether the default or the fallback applies.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, 0.001);
        }

        /// <summary>
        /// register output params
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Box box = Box.Unset;
            bool allowPartial = false;
            double tolerance = 1e-3;

            // Box.Unset is never converted, because a failed box read returns first.
            if (!DA.GetData<Box>(0, ref box)) return;
            // The return values of these two reads are ignored. If either read fails, the initial
            // false and 1e-3 are used.
            DA.GetData<bool>(1, ref allowPartial);
            DA.GetData<double>(2, ref tolerance);


            // ToStudioBox converts the Rhino box. The flag and tolerance pass through unchanged;
            // for example, with the defaults this becomes IsInBox(box, false, 0.001).
            var cond = new IsInBox(box.ToStudioBox(), allowPartial, tolerance);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("3E88EDEE-CAE1-4F17-83AF-A640AC243A2F");
    }
}
