/*
 * Reads the XML spec object back into a list of structures, and implementations are serialized
 * through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.FrameCad.Domain.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<ISpecToDomain>))]
    public interface ISpecToDomain
    {
        List<Structure> Import(FrameCadXmlSpec spec);
    }
}
