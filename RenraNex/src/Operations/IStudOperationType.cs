/*
 * A scalable stud operation type with a display name, a fabrication name and its punches,
 * serialized through an interface converter.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations
{
    [JsonConverter(typeof(InterfaceJsonConverter<IStudOperationType>))]
    public interface IStudOperationType : IScalable
    {
        string Name { get; set; }
        string FabricationName { get; set; }
        List<StudOperationPunch> Punches { get; set; }
    }
}
