/*
 * Resolves the full path of a named folder under the project's data directory, optionally creating
 * it. The project comes from GrasshopperProjectResolver.TryResolve, which uses the hidden Project
 * Root input when it is given and otherwise searches from the saved document. The name and create
 * flag are then passed to DataFlowProject.GetDataFolderPath. Resolution failures and exceptions
 * both end as warnings with no output set.
 */
using System;
using System.Drawing;
using STUDIO.GH.Components.Keyed;
using Grasshopper.Kernel;

namespace DataFlow.GH.Components;

public sealed class DataFolderPath_Component : KeyedComponent
{
    protected override Bitmap Icon => null;
    public override Guid ComponentGuid => new Guid("431c5db1-93aa-46f0-b2cf-36fc04384206");

    public DataFolderPath_Component() : base(
        "Get Data Folder",
        "Data",
        "Resolve the full path for a named folder inside the Data Flow data directory.",
        "Data Flow",
        "Project")
    {
    }

    protected sealed override void RegisterInputSpecs(ParamRegistry registry)
    {
        registry.AddText("Name", "N", "Data folder name relative to the project data folder.");
        registry.AddBoolean("Create", "C", "Create the folder if it does not exist.")
            .Hidden()
            .WithDefault(false);
        registry.AddText(
            "Project Root",
            "R",
            "Optional Data Flow project root or dataflow.json path. Defaults to walking up from the current Grasshopper document.")
            .Hidden();
    }

    protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
    {
        registry.AddText("Path", "P", "Resolved data folder path.");
    }

    protected override void SolveInstance(ParamAccess access)
    {
        string name = access.Text("Name").Get(false);
        bool create = access.Boolean("Create").Or(false);
        // An empty Project Root is the signal to search from the document instead.
        string projectRootOrConfigPath = access.Text("Project Root").Or(string.Empty);

        // Returning here leaves Path unset once any input read has flagged an error, before any
        // project lookup or folder creation happens.
        if (access.HasErrors)
        {
            return;
        }

        DataFlowProject project;
        string error;
        // Resolution failures arrive as a message instead of an exception, so they are shown as a
        // warning and the component stops.
        if (!GrasshopperProjectResolver.TryResolve(this, projectRootOrConfigPath, out project, out error))
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, error);
            return;
        }

        string path;
        try
        {
            path = project.GetDataFolderPath(name, create);
        }
        catch (Exception ex)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ex.Message);
            return;
        }

        access.SetOutput("Path", path);
    }
}
