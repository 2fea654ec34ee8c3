/*
 * Undoable command that flips the plane of a planar assembly on its X and/or Y axis and can also
 * align it to the world. The first Execute keeps the project's structure as the original, edits a
 * duplicate and swaps it in. Undo records whatever structure is current as the executed result and
 * swaps the original back. Later Execute calls, such as a redo, reapply a duplicate of that
 * recorded result instead of computing the flip again.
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
    [JsonDerivedType(typeof(ModifyPlanarAssemblyPlane), "RenraNex.Commands.Assemblies.ModifyPlanarAssemblyPlane")]
    public class ModifyPlanarAssemblyPlane : ICommand
    {
        private Structure _originalStructure = null;
        /// <summary>
        /// Set only by Undo; once set, Execute replays it rather than flipping again.
        /// </summary>
        private Structure _executedStructure;
        
        public Guid StructureId { get; set; }
        public Guid AssemblyId { get; set; }
        
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }

        public bool AlignToWorld { get; set; }

        public ModifyPlanarAssemblyPlane(Guid structureId, Guid assemblyId, bool flipX, bool flipY, bool alignToWorld)
        {
            StructureId = structureId;
            AssemblyId = assemblyId;
            FlipX = flipX;
            FlipY = flipY;
            AlignToWorld = alignToWorld;
        }

        public bool Execute()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            // Redo path. The structure lookup above still runs first, so a missing structure
            // throws even here.
            if (_executedStructure != null)
            {
                RenraNexProject.ActiveProject.Structures.Replace(_executedStructure.Duplicate());
                return true;
            }

            _originalStructure = structure;
            // Edits go to the result of Duplicate, while _originalStructure keeps the instance
            // taken from the project, which Undo puts back.
            var newStructure = _originalStructure.Duplicate();

            if (!newStructure.Assemblies.TryGet(AssemblyId, out var assembly))
                throw new InvalidOperationException("Assembly does not exist in structure.");

            if (assembly is not IPlanarAssembly planarAssembly)
                throw new InvalidOperationException("Assembly is not a planar assembly.");

            // The flip is applied first, then the alignment, so AlignToWorld acts on the already
            // flipped plane.
            var plane = planarAssembly.Plane.Flip(FlipX, FlipY);

            if (AlignToWorld)
                plane = plane.AlignToWorld();

            planarAssembly.Plane = plane;
            RenraNexProject.ActiveProject.Structures.Replace(newStructure);
            return true;
        }

        public bool Undo()
        {
            // Returns false without touching the project when Execute never ran.
            if (_originalStructure != null)
            {
                if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                    throw new InvalidOperationException("Structure does not exist in project.");

                _executedStructure = structure;
                RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
                return true;
            }
            return false;
        }
    }
}
