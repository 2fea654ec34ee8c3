/*
 * Bakes structures from a Grasshopper input into the active RenraNex project when the Bake toggle
 * is true. SolveInstance reads the structure list and collects those whose Id the active project
 * does not yet hold into a fresh project. An ImportProject command brings that project in through
 * CommandManager. When Overwrite is also true, each structure whose Id the project does hold is
 * sent through a ReplaceStructure command. No outputs are registered, so the commands it executes
 * are its only effect.
 */
#region Using Directives
using STUDIO.GH.Components;

using System;
using System.Collections.Generic;
using System.Linq;

using STUDIO.RhinoCommon.Extensions;

using RenraNex.Structures;
using RenraNex.Projects;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Commands.Project;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

#endregion

namespace RenraNexGH.Structures
{
    /// <summary>
    /// Works through RenraNexProject.ActiveProject and Rhino.RhinoDoc.ActiveDoc, so both must be
    /// available whenever Bake is true.
    /// </summary>
    public class BakeStructure_Component : STUDIOLicensedComponent
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public BakeStructure_Component() : base("Bake Structures", "BakeStruct", "Bake RenraNex structures to Rhino", "RenraNex", "05_Structures") { }

        /// <summary>
        /// Exposure
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.tertiary;

        /// <summary>
        /// RegisterInputParams
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            //Inputs
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to bake to Rhino", Grasshopper.Kernel.GH_ParamAccess.list);
            // Defaults to false, so structures already in the project are left untouched unless
            // this is set.
            pManager.AddBooleanParameter("Overwrite", "O", "Allow existing structures in Rhino to be overwritten", Grasshopper.Kernel.GH_ParamAccess.item,false);
            // Defaults to false, so a recompute with Bake unset imports and replaces nothing.
            pManager.AddBooleanParameter("Bake", "B", "Bake", Grasshopper.Kernel.GH_ParamAccess.item, false);

        }

        /// <summary>
        /// RegisterOutputParams
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) 
        {
            //Outputs
        }

        /// <summary>
        /// SolveInstance
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            List<GH_Structure> gh_structures = new List<GH_Structure>();
            bool overwrite = false;
            bool bake = false;

            // Use the DA object to retrieve the data inside the first input parameter.
            // If the retieval fails (for example if there is no data) we need to abort.
            if (!DA.GetDataList(0, gh_structures)) return;

            // The return values are ignored: if no value arrives, overwrite and bake keep their
            // false initial values.
            DA.GetData(1, ref overwrite);
            DA.GetData(2, ref bake);

            if(bake)
            {
                // Unwraps each goo and drops entries whose Value is null, so empty items in the
                // input list are neither imported nor replaced.
                List<Structure> structures = gh_structures.Select(g => g.Value).Where(g => g != null).ToList();


                //Check if structure already exists, if so skip
                IEnumerable<Structure> newStructs = structures.Where(s => !RenraNexProject.ActiveProject.Structures.Contains(s.Id));


                // The copy starts empty and takes the Rhino document's model unit system through
                // ToSFUnits, so the import project states its lengths in the open model's units.
                RenraNexProject projectCopy = new RenraNexProject() { LengthUnits = Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem.ToSFUnits() };
                // newStructs is a deferred query, and it is evaluated here, before the import
                // command runs.
                projectCopy.Structures.AddRange(newStructs);


                ImportProject import = new ImportProject(projectCopy);
                // Example: with inputs A and B where only B's Id is already in the project, A is
                // imported here and B is skipped unless Overwrite is true.
                CommandManager.Instance.Execute(import, true);

                if (overwrite)
                {
                    // This query is also deferred and is evaluated by the loop below, after the
                    // import command has executed.
                    IEnumerable<Structure> existingStructs = structures.Where(s => RenraNexProject.ActiveProject.Structures.Contains(s.Id));

                    foreach (Structure s in existingStructs)
                    {
                        // One ReplaceStructure command is built and executed per matching
                        // structure, each passed to CommandManager on its own.
                        ReplaceStructure command = new ReplaceStructure(s);
                        CommandManager.Instance.Execute(command, true);
                    }
                }
            }
           

        }

        /// <summary>
        /// Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("661333C8-D849-4AE0-B0AA-964857A3B33A");

    }
}
