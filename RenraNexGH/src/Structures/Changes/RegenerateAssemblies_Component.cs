/*
 * Builds a RegenerateAssemblies change from a list of assembly inputs. The values are unwrapped
 * from their Grasshopper wrappers and filtered to IAssembly before they reach the change.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Utilities;
using RenraNex.Structures;
using System.Collections.Generic;
using GH=RenraNex.GH.Core.Params;


using RenraNex.Structures.Changes;
using RenraNex.Commands;
using System.Drawing;
using RenraNex.GH.Core.Resources;
using System.Linq;
using GeometryBase = Rhino.Geometry.GeometryBase;
using RenraNex.Members;
using RenraNex.Assemblies;

namespace RenraNexGH.Structures.Changes
{
    public class RegenerateAssemblies_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("F17F08E6-FF52-4299-919B-F9DFCA9C7264");

        public RegenerateAssemblies_Component() : base("Regenerate Assemblies",
            "GenAssemblies",
            "Regenerate the assemblies in a structure",
            "RenraNex",
            "05_Structures"
            )
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH.Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            var assemblies = new List<GH.GH_Assembly>();


            // An empty or unreadable assembly input returns null instead of a change.
            if (!DA.GetDataList(InOffset, assemblies)) return null;
            // OfType drops null values and any value that is not an IAssembly, so three wrappers
            // with one null value give two assemblies. The query is passed unevaluated and runs
            // over the local list whenever the change enumerates it.
            return new RegenerateAssemblies(assemblies.Select(a => a.Value).OfType<IAssembly>());
        }
    }
}
