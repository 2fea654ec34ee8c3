/*
 * Wraps an assembly change and an optional assembly condition into a ConditionalChange and lifts
 * it to a structure change through AssembliesProxy. The change input is required; without it
 * GetChange returns null.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class ChangeAssemblies_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("63CE98BF-3E96-456A-BDFC-F052E4869DAE");

        public ChangeAssemblies_Component_OBSOLETE() : base("Change Assemblies", "AChange", "Apply a change to a structure's assemblies", "RenraNex", "05_Structures")
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // The nicknames Ch and Co keep the change and condition inputs apart on the canvas.
            pManager.AddParameter(new Change_Param<IAssembly>(), "Change", "Ch", "Assembly Change", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<IAssembly>(), "Condition", "Co", "Assembly Condition", GH_ParamAccess.item);

            // Only the condition is optional; the change input must be connected.
            pManager[InOffset + 1].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            var assemblyChange = new GH_Change<IAssembly>();
            var assemblyCondition = new GH_Condition<IAssembly>();

            // Without an assembly change there is nothing to apply, so null is returned and the
            // condition is never read.
            if (!DA.GetData(InOffset + 0, ref assemblyChange)) return null;
            // When no condition is connected, assemblyCondition keeps its default and a null
            // condition value is passed on; how that is treated is up to ConditionalChange.
            DA.GetData(InOffset + 1, ref assemblyCondition);

            // AssembliesProxy adapts the IChange<IAssembly> into the IChange<Structure> that the
            // structure component needs.
            return new AssembliesProxy(new ConditionalChange<IAssembly>(assemblyChange.Value, assemblyCondition.Value));
        }
    }
}
