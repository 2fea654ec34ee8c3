/*
 * Builds a RenraNex project from Grasshopper inputs and writes it to the given path when the Save
 * toggle is true. SolveInstance copies units and tolerances from the active project. It then adds
 * the structures with the machines, member types and connection types they carry, followed by
 * assets from the optional inputs. The variable-parameter methods add and remove those optional
 * inputs (Machines, MemberTypes, ConnectionTypes, Recipes) only in that order and only just before
 * Save. Save therefore stays last, and each optional input keeps a fixed index.
 */
using Rhino.Geometry;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Regions;
using STUDIO.GH.Components.Attributes;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees;
using RenraNex.UI.Recipes.Eto.Kits;
using RenraNex.UI.Recipes.Eto.Window;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using RenraNex.IO.Export.Trees;
using Grasshopper.Kernel.Types;


namespace RenraNexGH.IO
{
    public class SaveProject_Component : STUDIOLicensedComponent, IGH_VariableParameterComponent
    {
        protected override Bitmap Icon
        {
            get
            {
                return RenraNexGHResources.RenraNex_Red;
            }
        }

        public SaveProject_Component() : base(
            name: "Save RenraNex Project",
            nickname: "Save",
            description: "Save a RenraNex Project to file",
            category: "RenraNex",
            subCategory: "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public override Guid ComponentGuid => new Guid("06d04e76-d00b-4cf1-99c8-36dd5a70323e");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Location to save project", GH_ParamAccess.item, string.Empty);
            pManager.AddTextParameter("Name", "N", "Name/file name for project.", GH_ParamAccess.item, "RenraNexProject");
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to save", GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddBooleanParameter("Save", "S", "Save Project", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {

        }

        /// <summary>
        /// Each solve rebuilds the project from scratch, even while Save is false; only the write
        /// depends on the toggle.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var path = string.Empty;
            var name = "RenraNexProject";
            var structures_goo = new List<GH_Structure>();

            var machines_goo = new List<GH_Machine>();
            var memberTypes_goo = new List<GH_MemberType>();
            var connectionTypes_goo = new List<GH_ConnectionType>();

            var recipes_goo = new List<GH_Recipe>();

            var save = false;

            DA.GetData(0, ref path);
            DA.GetData(1, ref name);
            DA.GetDataList(2, structures_goo);

            // An optional input exists only once Count passes its threshold. With the four fixed
            // inputs Count is 4, and adding Machines makes it 5, so Count > 4 means index 3 holds
            // Machines. Likewise Count > 5 means MemberTypes is at index 4, and so on up to
            // Recipes at index 6 when Count is 8.
            if (Params.Input.Count > 4) DA.GetDataList(3, machines_goo);
            if (Params.Input.Count > 5) DA.GetDataList(4, memberTypes_goo);
            if (Params.Input.Count > 6) DA.GetDataList(5, connectionTypes_goo);
            if (Params.Input.Count > 7) DA.GetDataList(6, recipes_goo);

            // Save is always the last input: index 3 with no optional inputs, index 7 with all
            // four.
            DA.GetData(Params.Input.Count() - 1, ref save);


            // Units and tolerances come from the active project rather than from inputs, so the
            // saved file follows whichever project is active at solve time.
            var project = new RenraNexProject
            {
                LengthUnits = RenraNexProject.ActiveProject.LengthUnits,
                AngularTolerance = RenraNexProject.ActiveProject.AngularTolerance,
                DistanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance,
                Name = name
            };

            // Null structures are dropped; the query is lazy and is enumerated again by each
            // AddRange below.
            var structures = structures_goo.Select(x => x.Value).Where(x => x != null);
            project.Structures.AddRange(structures);
            // Machines are gathered from every member type of every structure, skipping member
            // types with no machine. Member types and connection types are added as the structures
            // hold them, with no duplicate check here.
            project.Machines.AddRange(structures.SelectMany(p => p.MemberTypes.Select(mt => mt.Machine)).Where(m => m != null));
            project.MemberTypes.AddRange(structures.SelectMany(p => p.MemberTypes));
            project.ConnectionTypes.AddRange(structures.SelectMany(p => p.ConnectionTypes));

            // Explicit inputs are added after the structure-derived assets; machines go straight
            // into the list while the other kinds go through AddAsset.
            project.Machines.AddRange(machines_goo.Select(x => x.Value).Where(x => x != null));
            foreach (var itm in memberTypes_goo.Where(x => x != null))
            {
                project.AddAsset(itm.Value);
            }
            foreach (var itm in connectionTypes_goo.Where(x => x != null))
            {
                project.AddAsset(itm.Value);
            }
            foreach (var itm in recipes_goo.Where(x => x != null))
                project.AddAsset(itm.Value);


            if (save)
            {
                // An empty path stops the save with an error, and the project built above is
                // discarded.
                if (string.IsNullOrEmpty(path))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Path was empty");
                    return;
                }
                RenraNexIO.SaveProject(project, path);

            }
        }
        /// <summary>
        /// Insertion is allowed only at the slot just before Save and only for indices 3 to 6. With
        /// Count 4 the only allowed index is 3, which gives Machines; once Count is 8 no index
        /// qualifies.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            return side == GH_ParameterSide.Input && index >= 3 && index < 7 && index == Params.Input.Count -1;
        }


        /// <summary>
        /// Only the optional input directly before Save can be removed, so the optional inputs
        /// always form an unbroken run starting at index 3.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            return side == GH_ParameterSide.Input && index >= 3 && index == Params.Input.Count- 2;
        }


        /// <summary>
        /// The index permitted by CanInsertParameter decides the parameter type; any other index
        /// yields null.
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
            if (index == 4)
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
            if (index == 5)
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

            if (index == 6)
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


        
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }


        /// <summary>
        /// Re-creates a Path input only when the component has no inputs at all; otherwise the
        /// inputs are left unchanged.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            if (Params.Input.Count < 1)
            {
                var Path = new Param_String()
                {
                    Name = "Path",
                    NickName = "P",
                    Description = "Path", 
                    Access = GH_ParamAccess.item
                };
                Params.RegisterInputParam(Path, 0);
            }
        }
    }
}
