/*
 * Renames the active project and can restore the name it had before.
 */
using RenraNex.Projects;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Project
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyName), "RenraNex.Commands.Project.ModifyName")]
    public class ModifyName : ICommand
    {
        public string NewName { get; set; }

        public ModifyName(string newName)
        {
            NewName = newName;
        }

        /// <summary>
        /// Execute sets this field, and Undo reads it.
        /// </summary>
        private string _originalName;

        public bool Execute()
        {
            _originalName = RenraNexProject.ActiveProject.Name;
            RenraNexProject.ActiveProject.Name = NewName;
            return true;
        }

        public bool Undo()
        {
            // A null value means no name was captured, either because Execute has not run or
            // because the previous name was null. In that case Undo changes nothing and returns
            // false.
            if (_originalName != null)
            {
                RenraNexProject.ActiveProject.Name = _originalName;
                return true;
            }
            return false;
        }
    }
}
