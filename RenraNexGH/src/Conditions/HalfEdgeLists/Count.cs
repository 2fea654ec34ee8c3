/*
 * Grasshopper component that builds a halfedge-list condition on the number of halfedges in a
 * list, from an interval and a strictness flag. Both inputs are required in SolveInstance. The
 * interval is converted into the core domain type and passed with the flag to the core Count
 * condition, and the wrapped result goes to the single output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions.PSub.HalfEdgeLists;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Conditions.HalfEdgeLists
{
    /// <summary>
    /// Condition that checks the number of halfedges in a halfedge list
    /// </summary>
    public class Count : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Count() : base("(Halfedge List) Count", "Count", "Condition that checks the number of halfedges in a halfedge list", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The interval holds real numbers even though it bounds a count. It has no default, so
            // it must be connected.
            pManager.AddIntervalParameter("Domain", "D", "Acceptable count domain", GH_ParamAccess.item);
            // Strict defaults to true, so this input normally has data.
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
            // A placeholder that is never passed on unset, because a failed read returns before
            // the condition is built.
            Interval countDomain = Interval.Unset;
            bool strictDomain = true;

            if (!DA.GetData<Interval>(0, ref countDomain)) return;
            if (!DA.GetData<bool>(1, ref strictDomain)) return;
            // The namespace is fully qualified because this component class is also called Count.
            // Inside it, an unqualified Count would name the component rather than the core
            // condition. For example, an interval of 3 to 6 with Strict true becomes a core Count
            // built from domain 3..6 and true.
            var cond = new STUDIO.Core.Conditions.PSub.HalfEdgeLists.Count(countDomain.ToStudioDomain(), strictDomain);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("88469A46-48E5-4F43-8DBC-EE92B3A96487");
    }
}
