/*
 * A standalone component that merges a list of untyped changes into one through
 * CompositeChangeFactory and outputs it as a single GH_Change. Unlike the structure components, it
 * has no object input and applies nothing itself. When no list arrives, the output stays empty.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class CompositeChange_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public CompositeChange_Component_OBSOLETE() : base("Composite Change", "Composite", "Create a composite change", "RenraNex", "05_Structures")
        {

        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access collects every connected change into one call instead of running the
            // solve once per change.
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Change> ghchanges = new List<GH_Change>();
            // With no list there is nothing to combine, so the output is left unset.
            if (!DA.GetDataList(0, ghchanges)) return;
            // Select unwraps each GH_Change to its Value, and CompositeChangeFactory builds a
            // single change from the resulting sequence.
            var change = CompositeChangeFactory.Create(ghchanges.Select(g => g.Value));
            DA.SetData(0, new GH_Change(change));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("2B4CA1E7-FDBC-4B5C-A592-C8B84F822C60");
    }
}
