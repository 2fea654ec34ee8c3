/*
 * Loads a RenraNex project from a JSON file when the Load toggle is true. Its length units are set
 * to those of the active Rhino document. Its machines, member types and connection types are
 * merged into the active project, and its structures are output. Further outputs for machines,
 * member types, connection types and recipes can be added by the user. They are created through
 * the variable-parameter methods only at indices 1 to 4, only in that order and only at the end,
 * which keeps each index matched to the data SolveInstance writes there.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;
using STUDIO.RhinoCommon.Extensions;
using Rhino;

namespace RenraNexGH.IO
{
    public class LoadProject_Component : STUDIO.GH.Components.STUDIOLicensedComponent, IGH_VariableParameterComponent
    {
        public LoadProject_Component() : base("Load RenraNex Project", "LoadSF",
            "Load a RenraNex Project from json", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Filename of project", GH_ParamAccess.item);
            // Load defaults to false and is optional, so the file is read only once the toggle is
            // switched on.
            pManager.AddBooleanParameter("Load", "L", "Load Project", GH_ParamAccess.item, false);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Project structures", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string file = string.Empty;
            var load = false;
            if (!DA.GetData(0, ref file)) return;
            // The result of this read is ignored: with no Load value, load keeps its false
            // default.
            DA.GetData(1, ref load);

            // When Load is false nothing is set, so every output stays empty.
            if (load)
            {
                var project = RenraNexIO.LoadProject(file);
                // The loaded project's units are replaced with the active Rhino document's model
                // units before any of its content is used.
                project.SetLengthUnits(RhinoDoc.ActiveDoc.ModelUnitSystem.ToStudioUnits());


                // The loaded items are added to these collections; one whose id is already there
                // takes the place of the item with that id, so loading twice, or recomputing with
                // Load still true, leaves one of each. Recipes are not merged into the active
                // project and are only output.
                RenraNexProject.ActiveProject.Machines.AddRange(project.Machines);
                RenraNexProject.ActiveProject.MemberTypes.AddRange(project.MemberTypes);
                RenraNexProject.ActiveProject.ConnectionTypes.AddRange(project.ConnectionTypes);
                DA.SetDataList(0,
                    project.Structures.Select(s => new RenraNex.GH.Core.Params.GH_Structure(s)));
                // Each extra output is written only if the user has added it. The indices 1
                // Machines, 2 MemberTypes, 3 ConnectionTypes and 4 Recipes match CreateParameter.
                if (Params.Output.Count > 1)
                    DA.SetDataList(1,
                        project.Machines.Select(a => new GH_Machine(a)));
                if (Params.Output.Count > 2)
                    DA.SetDataList(2,
                        project.MemberTypes.Select(a => new GH_MemberType(a)));
                if (Params.Output.Count > 3)
                    DA.SetDataList(3,
                        project.ConnectionTypes.Select(a => new GH_ConnectionType(a)));
                if (Params.Output.Count > 4)
                    DA.SetDataList(4,
                        project.Recipes.Select(a => new GH_Recipe(a)));
            }
        }

        /// <summary>
        /// Outputs can only be appended at the end, from index 1 to 4. For example, with two
        /// outputs only index 2 is accepted, so at most five outputs exist and they always come in
        /// CreateParameter's order.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side != GH_ParameterSide.Output) return false;
            if (index < 1) return false;
            if (index >= 5) return false;
            return index == Params.Output.Count();
        }

        /// <summary>
        /// Only the last output can be removed, and never index 0, so Structures stays and the
        /// remaining indices still match SolveInstance.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side != GH_ParameterSide.Output) return false;
            if (index < 1) return false;
            return index == Params.Output.Count() - 1;
        }

        /// <summary>
        /// The type is chosen by index alone and side is not checked. CanInsertParameter limits
        /// calls to output indices 1 to 4, and any other index returns null.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            if (index == 1)
                return new Machine_Param()
                {
               NickName = "M", Name = "Machines", Description = "Machines", Access = GH_ParamAccess.list
                };
            if (index == 2)
                return new MemberType_Param()
                {
               NickName = "MT", Name = "MemberTypes", Description = "MemberTypes", Access = GH_ParamAccess.list
                };
            if (index == 3)
                return new ConnectionType_Param()
                {
               NickName = "CT", Name = "ConnectionTypes", Description = "ConnectionTypes", Access = GH_ParamAccess.list
                };
            if (index == 4)
                return new Recipe_Param()
                {
               NickName = "R", Name = "Recipes", Description = "Recipes", Access = GH_ParamAccess.list
                };
            return null;
        }

        /// <summary>
        /// Removal is always accepted here, because CanRemoveParameter already decides which output
        /// may go.
        /// </summary>
        public bool DestroyParameter(GH_ParameterSide side, int index) => true;
        /// <summary>
        /// Nothing needs renaming, since CreateParameter gives each output fixed names.
        /// </summary>
        public void VariableParameterMaintenance()
        {
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("{32ecf479-2a48-47f5-9206-427f532a1e42}");
    }
}
