/*
 * Abstract base for fabrication machines. The discriminated converter keeps the concrete subtype
 * in JSON, and LengthUnits is written as the enum name. Every new instance gets a fresh Guid id.
 * Subclasses turn a group of members into exportable data using the export options.
 */
using RenraNex.IO.Export;
using RenraNex.Projects;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Machines;

[Serializable]
[JsonConverter(typeof(DiscriminatedConverter<Machine>))]
public abstract class Machine : RenraNexObject, IMachine
{
    public IMemberExporter? MemberExporter { get; set; }
    
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public LengthUnits LengthUnits { get; set; }

    public Machine()
    {
        Id = Guid.NewGuid();
    }

    public override string ToString() => "Machine: " + Name;
    
    public abstract IExportableData CreateExportData(IEnumerable<Members.Member> members, FabExportOptions options);
}
