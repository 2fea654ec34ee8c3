/*
 * Lets the user pick members and selects the assemblies those picks belong to. Each assembly is
 * looked up in the active project through the member's structure.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexRhino.Data;
using RenraNexRhino.UI;
using System.Collections.Generic;
using System.Linq;


namespace RenraNexRhino.Commands.Utility
{
    public class SelectAssemblies_Command : Command
    {
        public SelectAssemblies_Command()
        {
            Instance = this;
        }

        public static SelectAssemblies_Command Instance { get; private set; }

        public override string EnglishName => "SFSelAssemblies";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string prompt = "Select at least one member from each assembly to select";

            var result =  new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            if (result != Result.Success) {
                return result;
            }

            List<RenraNex.Assemblies.IAssembly> assemblies = new List<RenraNex.Assemblies.IAssembly>();
            foreach (var member in members)
            {
                // The lookup has two steps: the structure by StructureId, then the assembly by the
                // member's AssemblyId. The cast to Member throws InvalidCastException for any
                // other object type.
                var  assembly = RenraNexProject.ActiveProject.Structures[member.RenraNexObject.StructureId].Assemblies[((Member)member.RenraNexObject).AssemblyId];

                // Picking two members of one assembly adds it twice here; Distinct removes such
                // repeats when the list is passed to the view.
                assemblies.Add(assembly);
            }

            // Select all members of the assemblies

            RenraNexRhinoPlugIn.RhinoViewModel.SelectRenraNexObjectsInView(assemblies.Distinct());


            // Redraws the active document's views so the new selection shows.
            RhinoDoc.ActiveDoc.Views.Redraw();


            return Result.Success;
        }
    }
}
