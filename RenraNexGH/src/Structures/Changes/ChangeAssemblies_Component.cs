/*
 * Turns an assembly-level change and an optional assembly condition into a change for the whole
 * structure. GetChange reads the two inputs at InOffset and InOffset + 1 and wraps them in an
 * AssembliesProxy. The proxy carries the assembly change up to the Structure level that this
 * component must return.
 */
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using STUDIO.GH;
using Grasshopper.Kernel;
using System;
using System.Drawing;
using RenraNex.GH.Core.Params;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Structures.Changes.Proxies;
using STUDIO.Core.Conditions;

namespace RenraNexGH.Structures.Changes
{
    public class ChangeAssemblies_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("63CE98BF-3E96-456A-BDFC-F052E4869DAE");

        public ChangeAssemblies_Component() : base("Change Assemblies", "AChange", "Apply a change to a structure's assemblies", "RenraNex", "05_Structures")
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // The change is typed on IAssembly, not Structure, so it cannot be returned directly.
            // That is why GetChange wraps it in a proxy.
            pManager.AddParameter(new Change_Param<IAssembly>(), "Change", "Ch", "Assembly Change", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<IAssembly>(), "Condition", "Co", "Assembly Condition", GH_ParamAccess.item);

            pManager[InOffset + 1].Optional = true; // condition is optional
        }

        protected override IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            // Both goo holders are created non-null first, so GetChange can read .Value afterwards
            // even when the optional condition input was not supplied.
            GH_Change<IAssembly> change = new GH_Change<IAssembly>();
            GH_Condition<IAssembly> condition = new GH_Condition<IAssembly>();

            // The assembly change is the only required input. Without it there is nothing to
            // apply, so null is returned instead of a proxy.
            if(!DA.GetData(InOffset, ref change))
            {
                return null;
            }
            // Not checked, because the condition is optional. If nothing is connected, condition
            // stays the freshly constructed holder and its Value is passed on as is.
            DA.GetData(InOffset + 1, ref condition);

            return new AssembliesProxy(change.Value, condition.Value);
        }
    }
}
