/*
 * Resolves a Data Flow project for a component without throwing. An explicit root or config path
 * is opened directly. Otherwise the search starts from the saved document's path and looks for
 * dataflow.json. Exceptions and the unsaved-document case return false with a message, which
 * callers show as a warning.
 */
using System;
using Grasshopper.Kernel;

namespace DataFlow.GH;

internal static class GrasshopperProjectResolver
{
    public static bool TryResolve(
        GH_Component component,
        string projectRootOrConfigPath,
        out DataFlowProject project,
        out string error)
    {
        try
        {
            // An explicit path wins, so the document location is never consulted when one is
            // given.
            if (!string.IsNullOrWhiteSpace(projectRootOrConfigPath))
            {
                project = DataFlowProject.Open(projectRootOrConfigPath);
                error = null;
                return true;
            }

            string startPath = GrasshopperDocumentPath.Get(component);
            if (string.IsNullOrWhiteSpace(startPath))
            {
                project = null;
                error = "Save the Grasshopper document or provide a project root.";
                return false;
            }

            project = DataFlowProjectLocator.Find(startPath, "dataflow.json");
            error = null;
            return true;
        }
        catch (Exception ex)
        {
            project = null;
            error = ex.Message;
            return false;
        }
    }
}
