/*
 * Wraps a LogEntry as Grasshopper data so messages from an operation can pass through component
 * outputs; it casts to the entry's text or to the entry itself.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Revit.Logging;

namespace RenraNex.Revit.GH.Params;

public sealed class GH_LogEntry : GH_Goo<LogEntry>
{
    public GH_LogEntry() { }
    public GH_LogEntry(LogEntry value) => Value = value;

    public override string TypeName => "Log Entry";
    public override string TypeDescription => "A message emitted during an operation.";
    public override bool IsValid => Value != null;

    /// <summary>
    /// An empty wrapper prints as an empty string rather than null.
    /// </summary>
    public override string ToString() => Value?.ToString() ?? string.Empty;

    public override bool CastTo<Q>(ref Q target)
    {
        if (Value == null)
            return false;

        // The string check runs first, so a string target gets this wrapper's ToString text.
        if (typeof(Q) == typeof(string))
        {
            target = (Q)(object)ToString();
            return true;
        }

        if (typeof(Q).IsAssignableFrom(typeof(LogEntry)))
        {
            target = (Q)(object)Value;
            return true;
        }

        return false;
    }

    public override IGH_Goo Duplicate() => new GH_LogEntry(Value);
}
