using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations;

/// <summary>
/// Interface encapsulating the fabrication name and the list of punches for a stud operation.
/// </summary>
[JsonConverter(typeof(InterfaceJsonConverter<IStudOperationType>))]
public interface IStudOperationType : IScalable
{
    /// <summary>
    /// Gets or sets the name of this stud operation.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets or sets the fabrication name of this stud operation.
    /// </summary>
    string FabricationName { get; }

    /// <summary>
    /// Gets the list of punches stored in this operation.
    /// </summary>
    List<StudOperationPunch> Punches { get; }

    /// <summary>
    /// Gets the length of the bounding box.
    /// </summary>
    double GetLength();

    /// <summary>
    /// Gets the bounding box of the stud operation.
    /// </summary>
    /// <returns>Bounding box in the positive Z direction starting at the origin.</returns>
    Box GetBoundingBoxAtOrigin();
}
