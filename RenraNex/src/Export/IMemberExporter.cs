/*
 * Declares how a set of members becomes exportable data for a machine, written under a directory
 * with an optional file name.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Serialization;
using RenraNex.Machines;
using RenraNex.Members;

namespace RenraNex.Export
{
    /// <summary>
    /// The interface converter lets concrete exporters be serialized through this interface type.
    /// </summary>
    [JsonConverter(typeof(InterfaceJsonConverter<IMemberExporter>))]
    public interface IMemberExporter
    {
        IExportableData CreateExportData(IMachine machine, IEnumerable<Member> item, string directoryPath, string fileName = null);
    }
}
