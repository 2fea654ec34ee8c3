/*
 * Looks up the active Revit document through reflection on the Rhino.Inside.Revit static type, so
 * no compile-time reference to it is needed; the result is null when that type is not loaded, the
 * property is absent, or its value is not a Document.
 */
using Autodesk.Revit.DB;
using System;
using System.Reflection;

namespace RenraNex.Revit.GH.Utilities
{
    public static class RevitDocProvider
    {
        public static Document TryGetActiveDocument()
        {
            var t = Type.GetType("RhinoInside.Revit.Revit, RhinoInside.Revit");
            if (t == null) return null;

            var prop = t.GetProperty("ActiveDBDocument", BindingFlags.Public | BindingFlags.Static);
            return prop?.GetValue(null) as Document;
        }
    }

}
