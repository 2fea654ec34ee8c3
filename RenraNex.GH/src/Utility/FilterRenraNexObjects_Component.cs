/*
 * Grasshopper component that filters a list of RenraNex objects with one condition. Each wrapper's
 * Value is passed to the condition's Check, and the wrappers that pass are output as the same
 * GH_RenraNexObject instances, in their input order. If either input can't be read, the solve ends
 * without output, while a condition wrapper holding null raises an exception.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Utility
{
    /// <summary>
    /// Keeps the RenraNex objects for which the condition's Check returns true, preserving input
    /// order.
    /// </summary>
    public class FilterRenraNexObjects_Component : STUDIOLicensedComponent
    {
        public FilterRenraNexObjects_Component()
          : base("Filter RenraNex Objects", "Filter", "Filter RenraNex objects with a condition", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Objects", "O", "RenraNex objects", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condtion to filter by", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Objects", "O", "RenraNex objects", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_RenraNexObject> objects = new List<GH_RenraNexObject>();
            GH_Condition gooCondition = new GH_Condition();

            if (!DA.GetDataList(0, objects)) { return; }
            if (!DA.GetData(1, ref gooCondition)) { return; }
            // Throwing here ends the solve with a runtime error shown on the component, instead of
            // failing later inside Where.
            var condition = gooCondition.Value ?? throw new Exception("Condition was null");

            // ToList makes Check run at once, one call per object. For example, three objects of
            // which only the second passes give a list with one item.
            var filtered = objects.Where(g => condition.Check(g.Value)).ToList();

            // The output holds the input wrappers themselves, not duplicates of them.
            DA.SetDataList(0, filtered);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E1F9316C-D8F8-4357-B9CE-F2A6BC4854FA");
    }
}
