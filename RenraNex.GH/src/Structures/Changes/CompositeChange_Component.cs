/*
 * Combines a list of changes into a single change. Each incoming GH_Change wrapper is unwrapped to
 * its Value, and the sequence goes to CompositeChangeFactory. The resulting IChange is wrapped
 * again and emitted as one output item.
 */
using Grasshopper.Kernel;

using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Resources;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Structures.Changes
{
    public class CompositeChange_Component : STUDIOLicensedComponent
    {
        public CompositeChange_Component()
          : base("Composite Change", "Composite",
              "Create a composite change",
              "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Change_Param(), "Change", "C", "Change", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Change> changes = new List<GH_Change>();
            // When the list input yields no data, GetDataList returns false and the method returns
            // before SetData, so this solve produces no output.
            if (!DA.GetDataList(0, changes))
                return;

            // Changes reach the factory in the order they arrive on the input list, because Select
            // preserves order.
            IChange composite_change = CompositeChangeFactory.Create(changes.Select(g => g.Value));

            DA.SetData(0, new GH_Change(composite_change));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this fixed GUID, so
        /// changing it disconnects existing instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("4df3017d-55a3-4b2d-92ce-c6e2829dbc64");
    }
}
