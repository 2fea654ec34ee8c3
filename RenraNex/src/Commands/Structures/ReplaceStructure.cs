/*
 * Replaces a structure in the active project with a new version that has the same id. The new
 * version is regenerated first and stored only if that succeeds. The previous version is kept for
 * Undo, and Execute clears it again when regeneration fails.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(ReplaceStructure), "RenraNex.Commands.Structures.ReplaceStructure")]
    public class ReplaceStructure : ICommand
    {
        public RenraNex.Structures.Structure ReplacementStructure { get; set; }

        public ReplaceStructure(RenraNex.Structures.Structure replacementStructure)
        {
            ReplacementStructure = replacementStructure;
        }

        private RenraNex.Structures.Structure _originalStructure;

        public bool Execute()
        {
            // The replacement's Id selects the structure to swap, and an unknown id throws before
            // anything changes.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(ReplacementStructure.Id, out var structure))
            {
                throw new InvalidOperationException("Structure does not exist in project.");
            }
            _originalStructure = structure;
            // If Regenerate fails, the project is not changed.
            if (ReplacementStructure.Regenerate())
            {
                RenraNexProject.ActiveProject.Structures.Replace(ReplacementStructure);
                return true;
            }
            else
            {
                // The saved original is cleared before throwing, so a later Undo returns false and
                // does not write it back.
                _originalStructure = null;
                throw new InvalidOperationException("Unable to successfully replace structure.");
            }
        }

        public bool Undo()
        {
            // A null original means Execute never completed a swap. Undo then returns false.
            if (_originalStructure != null)
            {
                RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
                return true;
            }
            return false;
        }
    }
}
