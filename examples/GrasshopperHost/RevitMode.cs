// Revit mode of the Grasshopper start (--revit): opens a stand-in Revit document as Rhino.Inside.Revit would, so that
// RevitAPI (version 24) is loaded and the loader (RenraNex.Revit.GH.Loader) bounce-loads revit/2024/RenraNex.Revit.GH through the component server.
using System.Runtime.CompilerServices;

namespace GrasshopperHost
{
    internal static class RevitMode
    {
        /// <summary>Kept out of Main so RevitAPI loads only in Revit mode.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenDocument()
        {
            RhinoInside.Revit.Revit.ActiveDBDocument = new Autodesk.Revit.DB.Document("Project1");
            Console.WriteLine($"Revit mode: opened stand-in Revit document \"{RhinoInside.Revit.Revit.ActiveDBDocument.Title}\" (RevitAPI {typeof(Autodesk.Revit.DB.Document).Assembly.GetName().Version})");
        }
    }
}
