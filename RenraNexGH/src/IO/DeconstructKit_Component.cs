/*
 * Splits a kit's member ordering into three parallel output lists: member ids, stack indexes and
 * top-run flags. SolveInstance reads one kit, gets its member order, and projects each tuple of
 * that order into one list. All three lists come from the same sequence in the same order, so
 * matching positions describe one member.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;

using STUDIO.GH.Components;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.IO.Export.Ordering;
using RenraNex.Stud.IO.Export.Ordering.State;

namespace RenraNexGH.IO
{
    public class DeconstructKit_Component : STUDIOLicensedComponent
    {
        public DeconstructKit_Component() : base("Deconstruct Kit", "DeKit", "Deconstruct a Kit", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new KitData_Param(), "Kit", "K", "Kit data", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Guid_Param(), "Ids", "I", "Member Ids in the kit", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Stack Index", "S", "Stack index of the members in the kit", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Bottom/Top Run", "R", "Bottom or Top run. False = bottom, True = top", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_KitData GH_KitData = new GH_KitData();

            // With no kit on input 0 the solve stops here, and none of the three outputs is set.
            if (!DA.GetData(0, ref GH_KitData)) return;

            // Each entry of this order is a tuple: Item1 is the member id, Item2 the stack index
            // and Item3 the run flag.
            var memberOrder = GH_KitData.Value.GetMemberOrder();

            var ids = memberOrder.Select(d => d.Item1);
            var levels = memberOrder.Select(d => d.Item2);
            // The run flag is false for the bottom run and true for the top run, as the output
            // description states.
            var isTopRun = memberOrder.Select(d => d.Item3);

            // The outputs are registered with list access, so each projection is written whole as
            // one list.
            DA.SetDataList(0, ids);
            DA.SetDataList(1, levels);
            DA.SetDataList(2, isTopRun);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("91B31213-0B2E-48A8-B58C-0C67A547C3DF");
    }
}
