/*
 * Builds a RenraNex project from the wired inputs and, when the Save toggle is true, writes it to
 * the given path. Path, Name and Structures keep fixed positions, Save is always the last input,
 * and up to four optional list inputs (Machines, MemberTypes, ConnectionTypes, Recipes) can be
 * inserted between them in that order. The insert and remove rules only let that optional run grow
 * or shrink at its end, so each kind keeps a fixed index and SolveInstance can tell which inputs
 * exist from the input count alone. Member types, machines and connection types are gathered from
 * both the inputs and the structures, with nulls and repeats dropped.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.IO
{
    public class SaveProject_Component : STUDIOLicensedComponent, IGH_VariableParameterComponent
    {
        public SaveProject_Component() : base("Save RenraNex Project", "Save", "Save a RenraNex Project to file", "RenraNex", subcategory: "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Location to save project", GH_ParamAccess.item, string.Empty);
            pManager.AddTextParameter("Name", "N", "Name/file name for project.", GH_ParamAccess.item, "RenraNexProject");
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to save", GH_ParamAccess.list);
            // Structures is optional, so a project can be saved from the optional inputs alone.
            pManager[2].Optional = true;
            // Save is registered fourth and starts at index 3, but optional inputs are inserted
            // before it, so the code reads it as the last input rather than at a fixed index.
            pManager.AddBooleanParameter("Save", "S", "Save Project", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // no outputs.
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These defaults stay in place for any input that is absent or unconnected.
            string path = string.Empty;
            string name = "RenraNexProject";
            var structs = new List<GH_Structure>();
            var machines = new List<GH_Machine>();
            var memberTypes = new List<GH_MemberType>();
            var connectionTypes = new List<GH_ConnectionType>();
            var recipes = new List<GH_Recipe>();
            bool write = false;

            DA.GetData(0, ref path);
            DA.GetData(1, ref name);
            DA.GetDataList(2, structs);

            // Each optional input exists only once the input count is large enough. For example,
            // with Machines and MemberTypes added the count is 6, so indexes 3 and 4 are read and
            // the ConnectionTypes and Recipes lists stay empty.
            if (Params.Input.Count > 4)
            {
                DA.GetDataList(3, machines);
            }

            if (Params.Input.Count > 5)
            {
                DA.GetDataList(4, memberTypes);
            }

            if (Params.Input.Count > 6)
            {
                DA.GetDataList(5, connectionTypes);
            }

            if (Params.Input.Count > 7)
            {
                DA.GetDataList(6, recipes);
            }

            // Save sits at index 3 with no optional inputs and at index 7 with all four.
            DA.GetData(Params.Input.Count - 1, ref write);

            // Units and tolerances are copied from the active project rather than taken as inputs.
            var project = new RenraNexProject()
            {
                LengthUnits = RenraNexProject.ActiveProject.LengthUnits,
                AngularTolerance = RenraNexProject.ActiveProject.AngularTolerance,
                DistanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance,
                Name = name
            };

            // Null structure values are dropped before any of the gathering below reads them.
            var structures = structs.Select(x => x.Value).Where(x => x != null);
            var memberTypesList = memberTypes.Select(mt => mt.Value);
            // Member types come from each member, from each structure's own list and from the
            // input. OfType drops nulls and Distinct drops repeats under default equality, so each
            // type is added once.
            var memberTypesAll = structures.SelectMany(s => s.Members.Select(m => m.MemberType))
                       .Concat(structures.SelectMany(p => p.MemberTypes))
                       .Concat(memberTypesList)
                       .OfType<RenraNex.Members.IMemberType>()
                       .Distinct();

            // Machines are also taken from the collected member types, so a machine referenced
            // only by a member type is still saved.
            var machinesAll = memberTypesAll.Select(mt => mt.Machine)
                                                .Concat(machines.Select(m => m.Value))
                                                .OfType<RenraNex.Machines.IMachine>()
                                                .Distinct();

            var connectionTypesAll = structures.SelectMany(s => s.Connections.Select(c => c.ConnectionType))
                       .Concat(structures.SelectMany(p => p.ConnectionTypes))
                       .Concat(connectionTypes.Select(ct => ct.Value))
                       .OfType<RenraNex.Connections.IConnectionType>()
                       .Distinct();

            project.Structures.AddRange(structures);
            project.Machines.AddRange(machinesAll);
            project.MemberTypes.AddRange(memberTypesAll);
            project.ConnectionTypes.AddRange(connectionTypesAll);
            // Null recipe wrappers are skipped, and each recipe goes into the project through
            // AddAsset rather than through a typed list.
            var recipesValid = recipes.Where(x => x != null);

            foreach (var r in recipesValid)
            {
                project.AddAsset(r.Value);
            }

            // The project is rebuilt on every solve but is only written while Save is true.
            if (write)
            {
                if (string.IsNullOrEmpty(path))
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Path was empty");
                }

                RenraNexIO.SaveProject(project, path);
            }
        }

        /// <summary>
        /// Insertion is allowed only at the slot Save occupies, which pushes Save one place down,
        /// and the index must be 3 to 6. With a count of 4, only index 3 (Machines) is allowed;
        /// once the count reaches 8, nothing more can be added.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side != GH_ParameterSide.Input)
            {
                return false;
            }

            int minIndex = 3;
            int maxIndex = 7;
            int count = Params.Input.Count - 1;

            return index >= minIndex && index < maxIndex && index == count;
        }

        /// <summary>
        /// Only the optional input just before Save can be removed (index Count - 2, at least 3).
        /// With no optional inputs, Count - 2 is 2, so the fixed inputs can never be removed this
        /// way.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side != GH_ParameterSide.Input)
            {
                return false;
            }

            int minIndex = 3;

            int count = Params.Input.Count - 2;
            return index >= minIndex && index == count;
        }

        /// <summary>
        /// The index decides which kind of input is created, matching the indexes SolveInstance
        /// reads. Any index outside 3 to 6 yields null.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            if (index == 3)
            {
                return new Machine_Param
                {
                    NickName = "M",
                    Name = "Machines",
                    Description = "Machines to add to project.",
                    Access = GH_ParamAccess.list,
                    Optional = true,
                };
            }
            else if (index == 4)
            {
                return new MemberType_Param
                {
                    NickName = "MT",
                    Name = "MemberTypes",
                    Description = "MemberTypes to add to project.",
                    Access = GH_ParamAccess.list,
                    Optional = true,
                };
            }
            else if (index == 5)
            {
                return new ConnectionType_Param
                {
                    NickName = "CT",
                    Name = "ConnectionTypes",
                    Description = "ConnectionTypes to add to project.",
                    Access = GH_ParamAccess.list,
                    Optional = true,
                };
            }
            else if (index == 6)
            {
                return new Recipe_Param
                {
                    NickName = "R",
                    Name = "Recipes",
                    Description = "Recipes to add to project.",
                    Access = GH_ParamAccess.list,
                    Optional = true,
                };
            }

            return null;
        }

        /// <summary>
        /// Always agrees to removal, so CanRemoveParameter alone decides which inputs can go.
        /// </summary>
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }

        /// <summary>
        /// If every input has been removed, a Path string input is re-added at index 0; any count
        /// above zero is left unchanged.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            if (Params.Input.Count < 1)
            {
                var param = new Grasshopper.Kernel.Parameters.Param_String();
                param.Name = "Path";
                param.NickName = "P";
                param.Description = "Path";
                param.Access = GH_ParamAccess.item;

                Params.RegisterInputParam(param, 0);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved documents, so changing it
        /// breaks loading existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("06d04e76-d00b-4cf1-99c8-36dd5a70323e");
    }
}
