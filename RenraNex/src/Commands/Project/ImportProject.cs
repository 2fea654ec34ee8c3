/*
 * Merges another project into the active one. Execute adds each machine, member type, connection
 * type, recipe and structure that the active project does not already contain. Each addition is
 * recorded in one list per category. Undo reads those lists back and removes exactly the items
 * this command added.
 */
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Project
{
    [Serializable]
    [JsonDerivedType(typeof(ImportProject), "RenraNex.Commands.Project.ImportProject")]
    public class ImportProject : ICommand
    {
        /// <summary>
        /// This is the incoming project. Execute changes its length units in place when they differ
        /// from the active project's units.
        /// </summary>
        public RenraNexProject Project { get; set; }

        public ImportProject(RenraNexProject project)
        {
            this.Project = project;
        }

        /// <summary>
        /// These lists are filled by Execute and read by Undo. They hold only the items that were
        /// new to the active project.
        /// </summary>
        List<IMachine> AddedMachines = new List<IMachine>();
        List<IMemberType> AddedMemberTypes = new List<IMemberType>();
        List<IConnectionType> AddedConnectionTypes = new List<IConnectionType>();
        List<Recipe> AddedRecipes = new List<Recipe>();
        List<Structure> AddedStructures = new List<Structure>();

        public bool Execute()
        {
            var activeProject = RenraNexProject.ActiveProject;
            // The incoming data is converted to the active project's units before any of it is
            // added. For example, an import in other units is rescaled first, so the merged
            // structures all share one unit system.
            if(Project.LengthUnits != activeProject.LengthUnits)
            {
                Project.SetLengthUnits(activeProject.LengthUnits);
            }
            foreach(var newMachine in Project.Machines)
            {
                // Whether an item already exists is decided by the collection's Contains. Items it
                // reports as present are neither added nor recorded, so Undo leaves them alone.
                if(!activeProject.Machines.Contains(newMachine))
                {
                    activeProject.Machines.Add(newMachine);
                    AddedMachines.Add(newMachine);
                }
            }
            foreach (var newMemberType in Project.MemberTypes)
            {
                if (!activeProject.MemberTypes.Contains(newMemberType))
                {
                    activeProject.MemberTypes.Add(newMemberType);
                    AddedMemberTypes.Add(newMemberType);
                }
            }
            foreach (var newConnectionType in Project.ConnectionTypes)
            {
                if (!activeProject.ConnectionTypes.Contains(newConnectionType))
                {
                    activeProject.ConnectionTypes.Add(newConnectionType);
                    AddedConnectionTypes.Add(newConnectionType);
                }
            }
            foreach (var newRecipe in Project.Recipes)
            {
                if (!activeProject.Recipes.Contains(newRecipe))
                {
                    activeProject.Recipes.Add(newRecipe);
                    AddedRecipes.Add(newRecipe);
                }
            }
            // Structures are merged last, after the types and recipes, which are already in place.
            foreach (var newStructure in Project.Structures)
            {
                if (!activeProject.Structures.Contains(newStructure))
                {
                    activeProject.Structures.Add(newStructure);
                    AddedStructures.Add(newStructure);
                }
            }
            return true;
        }

        public bool Undo()
        {
            var activeProject = RenraNexProject.ActiveProject;
            // Removal runs in the reverse order of Execute: structures first, machines last.
            AddedStructures.ForEach(s => activeProject.Structures.Remove(s));
            AddedRecipes.ForEach(t => activeProject.Recipes.Remove(t));
            AddedConnectionTypes.ForEach(t => activeProject.ConnectionTypes.Remove(t));
            AddedMemberTypes.ForEach(t => activeProject.MemberTypes.Remove(t));
            AddedMachines.ForEach(t => activeProject.Machines.Remove(t));
            return true;
        }
    }
}
