/*
 * Abstract base for exporters that turn one machine's members into exportable data. The
 * discriminated converter keeps the concrete subtype through JSON serialization.
 */
using RenraNex.Machines;
using RenraNex.Members;
using STUDIO.Core.Export;
using STUDIO.Core.Serialization.Discriminated;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export;

[Serializable]
[JsonConverter(typeof(DiscriminatedConverter<MemberExporter>))]
public abstract class MemberExporter: IMemberExporter
{
    public abstract IExportableData CreateExportData(IMachine machine, IEnumerable<Member> members, FabExportOptions options);
}
