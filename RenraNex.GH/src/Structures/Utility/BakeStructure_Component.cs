/*
 * Grasshopper component that, when Bake is true, pushes a list of structures into the active
 * RenraNex project. Structures whose Id the active project doesn't hold yet are packed into a new
 * RenraNexProject that uses the Rhino document's model units, and they are brought in with one
 * ImportProject command. When Overwrite is also true, each structure whose Id the active project
 * contains is then sent through its own ReplaceStructure command. The component has no outputs:
 * its only effect is the commands run through CommandManager.Instance.
 */
using Grasshopper.Kernel;
using Rhino;
using RenraNex.Commands;
using RenraNex.Commands.Project;
using RenraNex.Commands.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Structures.Utility
{
    public class BakeStructure_Component : STUDIOLicensedComponent
    {
        public BakeStructure_Component()
          : base("Bake Structures", "BakeStruct", "Bake RenraNex structures to Rhino", "RenraNex", "05_Structures")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to bake to Rhino", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Overwrite", "O", "Allow existing structures in Rhino to be overwritten", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Bake", "B", "Bake", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Structure> objects = new List<GH_Structure>();
            bool overwrite = false;
            bool bake = false;

            // Only the structure list is required. Overwrite and Bake keep their false defaults,
            // so nothing happens until Bake is set to true.
            if (!DA.GetDataList(0, objects)) { return; }
            DA.GetData(1, ref overwrite);
            DA.GetData(2, ref bake);

            if (bake)
            {
                // Wrappers with a null Value are dropped here, before any Id is checked.
                var structures = objects.Select(g => g.Value).Where(g => g != null).ToList();
                // This query is lazy and runs at AddRange, before the import command, so it checks
                // the project as it was before this bake.
                var addStructures = structures.Where(s => !RenraNexProject.ActiveProject.Structures.Contains(s.Id));
                // LengthUnits comes from the active Rhino document's model unit system, converted
                // by ToStudioUnits.
                var newProject = new RenraNexProject()
                {
                    LengthUnits = RhinoDoc.ActiveDoc.ModelUnitSystem.ToStudioUnits()
                };

                newProject.Structures.AddRange(addStructures);
                var import = new ImportProject(newProject);
                CommandManager.Instance.Execute(import, true);

                if (overwrite)
                {
                    // This query is also lazy and runs inside the foreach, after the import has
                    // executed, so Contains checks the active project as the import left it.
                    var replaceStructures = structures.Where(s => RenraNexProject.ActiveProject.Structures.Contains(s.Id));

                    foreach (var structure in replaceStructures)
                    {
                        CommandManager.Instance.Execute(new ReplaceStructure(structure), true);
                    }
                }
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("661333C8-D849-4AE0-B0AA-964857A3B33A");
    }
}
