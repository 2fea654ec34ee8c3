/*
 * Abstract base for exporters that turn a machine's members into an IExportableData, with an
 * optional file name; derived classes supply CreateExportData.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Serialization;
using RenraNex.Machines;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Export;

[Serializable]
[JsonConverter(typeof(InterfaceJsonConverter<MemberExporter>))]
public abstract class MemberExporter : IMemberExporter
{
    public abstract IExportableData CreateExportData(
        IMachine machine,
        IEnumerable<Member> item,
        string directoryPath,
        string? fileName = null);
}
