/*
 * Returns the component's document file path, or null when there is no document or its path is
 * blank, as for an unsaved file.
 */
using Grasshopper.Kernel;

namespace DataFlow.GH;

internal static class GrasshopperDocumentPath
{
    public static string Get(GH_Component component)
    {
        GH_Document doc = component.OnPingDocument();
        return doc == null || string.IsNullOrWhiteSpace(doc.FilePath)
            ? null
            : doc.FilePath;
    }
}
