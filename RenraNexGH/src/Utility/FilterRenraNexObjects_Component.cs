/*
 * Grasshopper component that keeps the RenraNex objects satisfying a condition. SolveInstance
 * reads the whole object list and one condition, calls condition.Check on each wrapped object's
 * value, and writes the survivors as a list in their input order.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Utility
{
    public class FilterRenraNexObjects_Component : STUDIOLicensedComponent
    {
        public FilterRenraNexObjects_Component() : base("Filter RenraNex Objects", "Filter", "Filter RenraNex objects with a condition", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access makes SolveInstance receive the whole list in one call, which the Where
            // filter below relies on.
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Objects", "O", "RenraNex objects", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condtion to filter by", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Objects", "O", "RenraNex objects", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_RenraNexObject> gh_sfObjects = new List<GH_RenraNexObject>();
            GH_Condition gh_condition = new GH_Condition();

            // When GetDataList returns false, the solve ends before the condition is read.
            if (!DA.GetDataList(0, gh_sfObjects))
            {
                return;
            }

            if (!DA.GetData(1, ref gh_condition))
            {
                return;
            }

            // A condition wrapper holding no value throws here instead of passing or dropping
            // every object.
            ICondition condition = gh_condition.Value ?? throw new Exception("Condition was null");

            // Filter
            List<GH_RenraNexObject> output = gh_sfObjects.Where(g => condition.Check(g.Value)).ToList();

            // For example, with objects A, B and C where Check passes for A and C, the output is
            // [A, C]. If none pass, an empty list is written.
            DA.SetDataList(0, output);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E1F9316C-D8F8-4357-B9CE-F2A6BC4854FA");
    }
}
