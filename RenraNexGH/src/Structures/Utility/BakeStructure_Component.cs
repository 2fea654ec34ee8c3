/*
 * Grasshopper component that copies structures from the definition into the active Rhino project
 * when Bake is true. Structures whose Id the active project does not yet hold are gathered into a
 * temporary project and brought in with one ImportProject command; if Overwrite is also true, each
 * input whose Id the project holds once the import has run is then replaced through its own
 * ReplaceStructure command. Both commands go through CommandManager, and the component has no
 * outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using RenraNex.Commands;
using STUDIO.Core.Conditions.Comparers;
using RenraNex.Commands.Framing;
using RenraNex.Structures;
using RenraNex.Assemblies;
using RenraNex.Commands.Structures;

namespace RenraNexGH.Structures.Utility
{
    public class BakeStructure_Component : STUDIOLicensedComponent
    {
        public BakeStructure_Component()
         : base("Bake Structures", "BakeStruct",
               "Bake RenraNex structures to Rhino",
               "RenraNex", "05_Structures")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to bake to Rhino", GH_ParamAccess.list);
            // Overwrite and Bake both default to false, so nothing reaches Rhino until Bake is
            // set.
            pManager.AddBooleanParameter("Overwrite", "O", "Allow existing structures in Rhino to be overwritten", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Bake", "B", "Bake", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { }
        /// <summary>
        /// Only the structure list gates the solve; the two flags are read without checking, so an
        /// unset flag keeps its false default.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var structList = new List<GH_Structure>();
            bool overwrite = false;
            bool run = false;
            if (!DA.GetDataList(0, structList)) { return; }
            DA.GetData(1, ref overwrite);
            DA.GetData(2, ref run);
            // While Bake stays true, every new solution runs the import and replace steps again.
            if (run)
            {
                // Wrappers holding a null structure are dropped here, so later Id lookups never
                // see a null.
                var structs = structList.Select(g => g.Value).Where(g => g is not null).ToList();
                // Deferred query: it is evaluated when AddRange enumerates it, which happens
                // before the import command runs, so it tests the project as it was before this
                // bake.
                var structsToImport = structs.Where(s => !RenraNexProject.ActiveProject.Structures.Contains(s.Id));

                // The temporary project takes the length units of the active Rhino document so
                // imported geometry is read in the model's units.
                var importProject = new RenraNexProject
                {
                    LengthUnits = STUDIO.RhinoCommon.Extensions.GeometryConversions.ToStudioUnits(Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem)
                };
                importProject.Structures.AddRange(structsToImport);
                // Structures already in the active project are left out of this import; they are
                // reached only through the overwrite branch below.
                var import = new RenraNex.Commands.Project.ImportProject(importProject);
                CommandManager.Instance.Execute(import, true);

                if (overwrite)
                {
                    // This filter is evaluated after the import command has run, so it sees the
                    // project as the import left it. Example: inputs A (new Id) and B (Id already
                    // present) with Overwrite true give A to the import project, and B is then
                    // replaced.
                    foreach (var structure in structs.Where(s => RenraNexProject.ActiveProject.Structures.Contains(s.Id)))
                    {
                        CommandManager.Instance.Execute(new ReplaceStructure(structure), true);
                    }
                }
            }
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Keep this GUID fixed so saved definitions still find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("661333C8-D849-4AE0-B0AA-964857A3B33A");
    }
}
