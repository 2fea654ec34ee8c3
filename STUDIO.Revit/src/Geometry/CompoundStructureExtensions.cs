using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace STUDIO.Revit.Geometry
{
    /// <summary>
    /// Helpers for inspecting Revit CompoundStructure layer stacks.
    ///
    /// A wall type's <c>CompoundStructure</c> exposes one
    /// <c>StructuralMaterialIndex</c> that points at the structural layer.
    /// When that index is -1 (the type doesn't designate one explicitly)
    /// the structural responsibility falls back to the layers whose Function is
    /// <see cref="MaterialFunctionAssignment.Structure"/>.
    /// This helper hides that case-handling so callers don't have to reimplement it.
    /// </summary>
    public static class CompoundStructureExtensions
    {
        /// <summary>
        /// Returns every structural layer with its index in the compound structure.
        ///
        /// * If <c>StructuralMaterialIndex</c> is set, that single layer is returned.
        /// * Otherwise, every layer with <c>Function == MaterialFunctionAssignment.Structure</c>
        ///   is returned (the implicit-structural-layer fallback).
        ///
        /// The index is included so callers can address the layers individually
        /// in the compound structure.
        /// </summary>
        public static List<(int Index, CompoundStructureLayer Layer)> GetStructuralLayers(this CompoundStructure compoundStructure)
        {
            List<(int, CompoundStructureLayer)> retList = new List<(int, CompoundStructureLayer)>();

            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();

            // A value of -1 means the type names no structural layer explicitly.
            int structuralMaterialIndex = compoundStructure.StructuralMaterialIndex;

            // The index is trusted as it stands; a value outside the layer list throws.
            if (structuralMaterialIndex > -1)
            {
                retList.Add((structuralMaterialIndex, layers[structuralMaterialIndex]));
            }
            else
            {
                // If no layer has the Structure function, the returned list is empty.
                for (int i = 0; i < layers.Count; i++)
                {
                    if (layers[i].Function == MaterialFunctionAssignment.Structure)
                    {
                        // The stored index is the position in GetLayers(), counted from the same
                        // end as StructuralMaterialIndex.
                        retList.Add((i, layers[i]));
                    }
                }
            }

            return retList;
        }
    }
}
