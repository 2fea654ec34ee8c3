using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params;

/// <summary>
/// Custom parameter type for log entries used as optional component outputs.
/// </summary>
public sealed class LogEntry_Param : GH_Param<GH_LogEntry>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LogEntry_Param"/> class.
    /// </summary>
    public LogEntry_Param()
        : base(new GH_InstanceDescription(
            name: "Log Entry",
            nickname: "Log",
            description: "Message emitted during an operation.",
            category: "RenraNex.Revit",
            subcategory: "Params"))
    { }

    /// <inheritdoc />
    public override Guid ComponentGuid => new(0xA6D60F5C, 0x4DC2, 0x4A1C, 0x8D, 0x2C, 0x41, 0x6F, 0x0E, 0x8A, 0x1F, 0xBB);

    /// <inheritdoc />
    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

    /// <inheritdoc />
    public override GH_Exposure Exposure => GH_Exposure.hidden;
}
