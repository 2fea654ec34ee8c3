/*
 * Turns members into exportable data for one machine under given export options, and
 * implementations are read and written as JSON through the discriminated converter on the
 * interface.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Machines;
using RenraNex.Members;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export
{
    [JsonConverter(typeof(DiscriminatedConverter<IMemberExporter>))]
    public interface IMemberExporter
    {
        IExportableData CreateExportData(IMachine machine,
            IEnumerable<Member> members,
            FabExportOptions options);
    }
}
