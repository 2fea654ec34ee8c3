/*
 * Switches the active project's length units and puts every structure back into the collection so
 * it reflects the new units. Execute remembers the previous units, and Undo switches back to them
 * using the same steps. When the units already match, both methods do nothing.
 */
using STUDIO.Core.Geometry.Units;
using RenraNex.Projects;
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Project
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyProjectUnits), "RenraNex.Commands.Project.ModifyProjectUnits")]
    public class ModifyProjectUnits : ICommand
    {
        /// <summary>
        /// Execute records this value, and Undo reads it back.
        /// </summary>
        private LengthUnits _oldUnits;

        /// <summary>
        /// The units are serialized by enum name, not by number.
        /// </summary>
        [JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
        public LengthUnits NewUnits { get; set; }

        public ModifyProjectUnits(LengthUnits newUnits)
        {
            NewUnits = newUnits;
        }

        public bool Execute()
        {
            _oldUnits = RenraNexProject.ActiveProject.LengthUnits;
            // For example, choosing the current units again skips both the unit change and the
            // structure loop.
            if (_oldUnits != NewUnits)
            {
                RenraNexProject.ActiveProject.SetLengthUnits(NewUnits);

                // The loop runs over a copied list, so Replace can write into Structures while the
                // loop is still running.
                foreach (var structure in RenraNexProject.ActiveProject.Structures.ToList())
                {
                    RenraNexProject.ActiveProject.Structures.Replace(structure);
                }
            }
            return true;
        }

        public bool Undo()
        {
            // If Execute changed nothing, _oldUnits equals the current units, and this check makes
            // Undo do nothing.
            if (_oldUnits != RenraNexProject.ActiveProject.LengthUnits)
            {
                RenraNexProject.ActiveProject.SetLengthUnits(_oldUnits);

                foreach (var structure in RenraNexProject.ActiveProject.Structures.ToArray())
                {
                    RenraNexProject.ActiveProject.Structures.Replace(structure);
                }
            }
            return true;
        }
    }
}
