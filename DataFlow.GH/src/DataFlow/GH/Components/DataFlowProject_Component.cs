/*
 * Resolves a Data Flow project from a start path and outputs its root, data folder, steps folder
 * and config path as text. A blank start path falls back to the saved Grasshopper document's path.
 * If both are blank, the component warns and sets no outputs. The search goes through
 * DataFlowProjectLocator.Find for "dataflow.json", and any exception from it becomes a warning
 * instead of a component error.
 */
using System;
using System.Drawing;
using STUDIO.GH.Components.Keyed;
using Grasshopper.Kernel;

namespace DataFlow.GH.Components;

public sealed class DataFlowProject_Component : KeyedComponent
{
    protected override Bitmap Icon => null;
    public override Guid ComponentGuid => new Guid("4980d2b8-df71-41b0-8177-8c2625f82d00");

    public DataFlowProject_Component() : base(
        "Get Data Flow Project",
        "Proj",
        "Find the Data Flow project for a Grasshopper document or starting path.",
        "Data Flow",
        "Project")
    {
    }

    protected sealed override void RegisterInputSpecs(ParamRegistry registry)
    {
        registry.AddText(
            "Start Path",
            "P",
            "Optional file or folder to start searching from. Defaults to the current Grasshopper document path.")
            .Optional();
    }

    protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
    {
        registry.AddText("Project Root", "P", "Resolved Data Flow project root.");
        registry.AddText("Data Root", "D", "Resolved project data folder.");
        registry.AddText("Steps Root", "S", "Resolved project steps folder.");
        registry.AddText("Config Path", "C", "Resolved dataflow.json path.");
    }

    protected override void SolveInstance(ParamAccess access)
    {
        string startPath = access.Text("Start Path").Or(string.Empty);
        // Whitespace-only input counts as blank, so a start path of " " still falls back to the
        // document path.
        startPath = string.IsNullOrWhiteSpace(startPath)
            ? GrasshopperDocumentPath.Get(this)
            : startPath;

        if (string.IsNullOrWhiteSpace(startPath))
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Save the Grasshopper document or provide a start path.");
            return;
        }

        DataFlowProject project;
        try
        {
            // The project is only used after this succeeds, so each output is set from the same
            // resolved project or none is set at all.
            project = DataFlowProjectLocator.Find(startPath, "dataflow.json");
        }
        catch (Exception ex)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ex.Message);
            return;
        }

        access.SetOutput("Project Root", project.RootPath);
        access.SetOutput("Data Root", project.DataRootPath);
        // The Steps Root output is filled from the project's ScriptsRootPath.
        access.SetOutput("Steps Root", project.ScriptsRootPath);
        access.SetOutput("Config Path", project.ConfigPath);
    }
}
