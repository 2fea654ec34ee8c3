/*
 * Swaps a region in the project for a replacement that has the same id, generating the replacement
 * first. The region it replaces is kept so Undo can put it back.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Regions;

namespace RenraNex.Commands.Regions
{
    [Serializable]
    [JsonDerivedType(typeof(ReplaceRegion), "RenraNex.Commands.Regions.ReplaceRegion")]
    public class ReplaceRegion : ICommand
    {
        public Region ReplacementRegion { get; set; }

        public ReplaceRegion(Region region)
        {
            ReplacementRegion = region;
        }

        private Region _originalRegion;

        public bool Execute()
        {
            // The replacement's own Id identifies the structure to swap out. If no structure in
            // the project has that id, Execute throws and changes nothing.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(ReplacementRegion.Id, out var structure))
            {
                throw new InvalidOperationException("Structure does not exist in project.");
            }
            // A structure that is not a Region becomes null through the as cast.
            _originalRegion = structure as Region;
            // Generate runs before Replace, so the stored region is already generated.
            ReplacementRegion.Generate();
            RenraNexProject.ActiveProject.Structures.Replace(ReplacementRegion);
            return true;
        }

        public bool Undo()
        {
            // The kept original goes back unchanged and is not generated again.
            RenraNexProject.ActiveProject.Structures.Replace(_originalRegion);
            return true;
        }
    }
}
