/*
 * Grasshopper component that hands a structure, an ordered list of connection type ids and a
 * connection condition to PreferConnectionTypes.Execute. It then regenerates the structure and
 * outputs it. The structure and the type list are both required. A null structure value raises an
 * error message, and an absent condition falls back to a TrueCondition. The edits run on the
 * structure returned by DuplicateStructure.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Structures.Helpers;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class PreferConnectionTypes_Component : STUDIOLicensedComponent
    {
        public PreferConnectionTypes_Component() : base(
            "Prefer Connection Types",
            "PrefCT",
            "Try to use the provided connection types for the connections of the provided members",
            "RenraNex",
            "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // List order carries the preference. The id at index 0 is passed first to
            // PreferConnectionTypes.
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Preferred connection types for members, in prioritized order (lower index types will be preferred over higher index).", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure? ghStructure = null;
            List<GH_ConnectionType> ghConnTypes = new List<GH_ConnectionType>();
            GH_Condition<RenraNex.Connections.Connection> ghCondition = new GH_Condition<RenraNex.Connections.Connection>();

            // Either required input missing stops the solve without a message.
            if (!DA.GetData(0, ref ghStructure)) return;
            if (!DA.GetDataList(1, ghConnTypes)) return;
            DA.GetData(2, ref ghCondition);

            // GetData can succeed while the wrapper or its Value is null. This check catches that
            // case and reports it as an error instead of failing inside DuplicateStructure.
            if (ghStructure?.Value == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null.");
                return;
            }

            var structure = ghStructure.Value.DuplicateStructure();

            // The Select is lazy, so ct.Value.Id is only read when PreferConnectionTypes.Execute
            // enumerates ids. Input order is kept.
            var ids = ghConnTypes.Select(ct => ct.Value.Id);
            // Covers both a null wrapper and a wrapper with a null Value.
            var condition = ghCondition?.Value ?? new TrueCondition<RenraNex.Connections.Connection>();

            PreferConnectionTypes.Execute(structure, ids, condition);

            // Regenerate runs after the preferences have been applied and before the result is
            // output.
            structure.Regenerate();
            DA.SetData(0, new GH_Structure(structure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("82F60A3A-690F-4046-A01E-48BD4B58E029");
    }
}
