/*
 * Combines a list of untyped changes into a single change, using CompositeChangeFactory, and
 * outputs it. Unlike the other change components here, it derives directly from
 * STUDIOLicensedComponent and manages its own input and output at index 0. It has no InOffset and
 * no GetChange.
 */
using RenraNex.GH.Core.Params;
using STUDIO.GH;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Commands;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class CompositeChange_Component : STUDIOLicensedComponent
    {
        public CompositeChange_Component() : base("Composite Change", "Composite", "Create a composite change", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Uses the non-generic Change_Param, so changes of any target type can be collected
            // into one list.
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ops = new List<GH_Change>();
            // Returns without setting the output when no changes arrive, so the output stays empty
            // rather than holding an empty composite.
            if(!DA.GetDataList(0,ops))
            {
                return ;
            }

            // The values are passed in input-list order, so the factory sees the changes in the
            // order they are wired.
            var change = CompositeChangeFactory.Create(ops.Select(g => g.Value));

            DA.SetData(0, new GH_Change(change));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2B4CA1E7-FDBC-4B5C-A592-C8B84F822C60");
    }
}
