/*
 * Describes a machine as a project asset that scales and knows its length units. It holds a
 * settable member exporter and can itself create export data from members under export options.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.IO.Export;
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Machines
{
    [JsonConverter(typeof(DiscriminatedConverter<IMachine>))]
    public interface IMachine :
        IRenraNexAsset,
        IScalable,
        ILengthUnitAware
    {
        IMemberExporter MemberExporter { get; set; }
        IExportableData CreateExportData(
            IEnumerable<Member> members,
            FabExportOptions options);
    }
}
