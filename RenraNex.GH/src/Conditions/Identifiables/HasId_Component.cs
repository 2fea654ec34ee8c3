/*
 * Provides a Grasshopper component that gathers a list of GUIDs and outputs one HasId condition
 * built from the whole list, wrapped in a GH_Condition. The input uses list access and the output
 * uses item access. Every ID arriving in one branch therefore feeds a single condition, not one
 * condition per ID.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using STUDIO.Core.Conditions.Identifiables;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;


namespace RenraNex.GH.Conditions.Identifiables
{
    public class HasId_Component : STUDIOLicensedComponent
    {
        public HasId_Component()
          : base("(Identifiable) Has ID", "ID", "Condition that checks whether an identifiable object has a particular ID",
            "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Guid_Param(), "IDs", "ID", "IDs", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Guid> ids = new List<Guid>();
            // If the list cannot be collected, no condition is built and the output stays empty
            // for this iteration.
            if (!DA.GetDataList(0, ids)) return;


            HasId cond = new HasId(ids);

            DA.SetData(0, new STUDIO.GH.Params.GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FD696262-583D-47C9-B491-005CFCF596ED");
    }
}
