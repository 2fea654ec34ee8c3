/*
 * Undoable command that swaps an assembly in its parent structure for a given replacement and
 * regenerates the structure. Execute finds the structure through the replacement's Parent id,
 * applies the swap to a duplicate and commits it only when Regenerate succeeds. Undo puts the
 * earlier structure back.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Assemblies;

namespace RenraNex.Commands.Assemblies
{
    [Serializable]
    [JsonDerivedType(typeof(ReplaceAssembly), "RenraNex.Commands.Assemblies.ReplaceAssembly")]
    public class ReplaceAssembly : ICommand
    {
        private Structure _originalStructure;
        
        public IAssembly ReplacementAssembly { get; set; }

        public ReplaceAssembly(IAssembly replacementAssembly)
        {
            ReplacementAssembly = replacementAssembly;
        }

        public bool Execute()
        {
            // The target structure comes from ReplacementAssembly.Parent, so the replacement must
            // carry its parent.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(ReplacementAssembly.Parent.Id, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            _originalStructure = structure;
            var newStructure = structure.Duplicate();
            newStructure.Assemblies.Replace(ReplacementAssembly);
            if (newStructure.Regenerate())
            {
                RenraNexProject.ActiveProject.Structures.Replace(newStructure);
                return true;
            }

            // Clearing the stored structure before throwing makes a later Undo return false
            // instead of replacing anything.
            _originalStructure = null;
            throw new InvalidOperationException("Unable to successfully replace structure.");
        }

        public bool Undo()
        {
            if (_originalStructure != null)
            {
                RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
                return true;
            }
            return false;
        }
    }
}
