/*
 * Converts members into the XML spec object under given export length units and fabrication export
 * options, and implementations are serialized through the discriminated converter.
 */
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.IO.Export;
using RenraNex.Members;
using RenraNex.Stud.IO.FrameCad.Spec;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.FrameCad.Domain.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<IDomainToSpec>))]
    public interface IDomainToSpec
    {
        FrameCadXmlSpec Create(IEnumerable<Member> members,
            LengthUnits exportUnits,
            FabExportOptions exportOptions);
    }
}
