// Stand-in for Rhino.Inside.Revit (not available here): holds the document the host has open.
using Autodesk.Revit.DB;

namespace RhinoInside.Revit
{
    public static class Revit
    {
        /// <summary>The document a caller opened and made active; null when none is open.</summary>
        public static Document ActiveDBDocument { get; set; }
    }
}
