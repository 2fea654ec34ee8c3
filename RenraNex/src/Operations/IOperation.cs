/*
 * Describes a named operation placed at a location, recording its source kind and creator id; it
 * acts as a prototype, scales, and is serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Operations
{
    [JsonConverter(typeof(DiscriminatedConverter<IOperation>))]
    public interface IOperation :
        IPrototype<IOperation>,
        IScalable
    {
        OperationSource OperationSource { get; set; }
        Guid Creator { get; set; }
        double Location { get; set; }
        string Name { get; }
    }
}
