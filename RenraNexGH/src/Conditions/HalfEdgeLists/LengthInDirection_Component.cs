/*
 * Grasshopper component that builds a halfedge-list condition on the list's length measured along
 * a 2d direction. It reads a vector, an interval and a strictness flag, and all three are
 * required. The vector is converted into a core 2d vector and the interval into a core domain, and
 * these go with the flag to LengthInDirection. The wrapped result goes to the single output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions.PSub.HalfEdgeLists;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Conditions.HalfEdgeLists
{
    /// <summary>
    /// Create Length In Direction condition
    /// </summary>
    public class LengthInDirection_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LengthInDirection_Component() : base("(Halfedge List) Length In Direction", "Length", "Create a length in direction opening condition", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default is the X axis, which matches the local starting value, so the direction
            // is the same whether the default or the fallback applies.
            pManager.AddVectorParameter("Vector", "V", "2D direction vector relative to Psub plane", GH_ParamAccess.item, Vector3d.XAxis);
            // Has no default, so this input must be connected before a condition is produced.
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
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
            Vector3d vector = Vector3d.XAxis;
            Interval lengthDomain = Interval.Unset;
            bool strictDomain = true;

            // Each of the three reads returns on failure, so a condition is built only when the
            // vector, domain and flag are all present.
            if (!DA.GetData<Vector3d>(0, ref vector)) return;
            if (!DA.GetData<Interval>(1, ref lengthDomain)) return;
            if (!DA.GetData<bool>(2, ref strictDomain)) return;
            // To2d reduces the converted 3d vector to the 2d direction the condition expects. For
            // example, the X axis with a domain of 0 to 5 and Strict true becomes
            // LengthInDirection(2d X, 0..5, true).
            var cond = new LengthInDirection(vector.ToStudioVector3d().To2d(), lengthDomain.ToStudioDomain(), strictDomain);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("92EB40B3-ADE2-4D4B-B99B-903DE81CBE40");
    }
}
