/*
 * Hidden Grasshopper component that, when Save is true, builds a new RenraNexProject from the
 * given structures and writes it to Path through RenraNexIO.SaveProject. Length units and both
 * tolerances are copied from the active project. Machines, member types and connection types are
 * gathered from the structures themselves, not taken from the active project. Its ComponentGuid is
 * the GUID that SaveProjectUpgrader upgrades from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Serialization;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;

namespace RenraNexGH.Obsolete
{
    public class SaveProject_Component_OBSOLETE : STUDIOLicensedComponent
    {

        public SaveProject_Component_OBSOLETE() : base("Save RenraNex Project", "Save", "Save a RenraNex Project to file", "RenraNex", "06_IO")
        {

        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Location to save project", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name/file name for project.", GH_ParamAccess.item);
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to save", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Save", "S", "Save Project", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = null, name = null;
            var structureParams = new List<GH_Structure>();
            var save = false;

            if (!DA.GetData(0, ref path))
                return;

            // The result is not checked, so an unconnected Name leaves the project's Name null.
            DA.GetData(1, ref name);

            // If the structure list can't be read, the solve ends and no file is written.
            if (!DA.GetDataList(2, structureParams))
                return;

            if (!DA.GetData(3, ref save))
                return;

            if (save)
            {
                var activeProject = RenraNexProject.ActiveProject;
                var project = new RenraNexProject()
                {
                    LengthUnits = RenraNexProject.ActiveProject.LengthUnits,
                    AngularTolerance = RenraNexProject.ActiveProject.AngularTolerance,
                    DistanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance,
                    Name = name
                };

                // Each member type's Machine is collected and null machines are skipped. No
                // Distinct is applied, so a machine used by two member types is added twice.
                // Member types and connection types that several structures share are likewise
                // added once per structure.
                project.Machines.AddRange(structureParams.SelectMany(p => p.Value.MemberTypes.Select(mt => mt.Machine)).Where(m => m != null));
                project.MemberTypes.AddRange(structureParams.SelectMany(p => p.Value.MemberTypes));
                project.ConnectionTypes.AddRange(structureParams.SelectMany(p => p.Value.ConnectionTypes));
                foreach (var param in structureParams)
                    project.Structures.Add(param.Value);




                // Path is passed as given; the Name input is stored on the project but is not
                // joined into the file path here.
                RenraNexIO.SaveProject(project, path);

            }

        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("f3de332f-ef9d-4eca-951f-a692949dcde5");
    }
}
