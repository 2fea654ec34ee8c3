// A Data Flow project: the folder holding dataflow.json, with its data and steps folders.
// dataflow.json may name them ("dataRoot", "scriptsRoot", relative to the project root); by default they are "data" and "steps".
using System.IO;
using System.Text.Json;

namespace DataFlow;

public sealed class DataFlowProject
{
    public const string ConfigFileName = "dataflow.json";

    public string RootPath { get; }
    public string ConfigPath { get; }
    public string DataRootPath { get; }
    public string ScriptsRootPath { get; }

    private DataFlowProject(string configPath)
    {
        ConfigPath = Path.GetFullPath(configPath);
        RootPath = Path.GetDirectoryName(ConfigPath);
        using JsonDocument config = JsonDocument.Parse(File.ReadAllText(ConfigPath));
        DataRootPath = Folder(config.RootElement, "dataRoot", "data");
        ScriptsRootPath = Folder(config.RootElement, "scriptsRoot", "steps");
    }

    /// <summary>Opens the project from its root folder or from its dataflow.json path.</summary>
    public static DataFlowProject Open(string projectRootOrConfigPath)
    {
        string configPath = Directory.Exists(projectRootOrConfigPath)
            ? Path.Combine(projectRootOrConfigPath, ConfigFileName)
            : projectRootOrConfigPath;
        if (!File.Exists(configPath))
            throw new FileNotFoundException($"No Data Flow config found at '{configPath}'.", configPath);
        return new DataFlowProject(configPath);
    }

    /// <summary>Full path of a named folder inside the data folder; created when asked.</summary>
    public string GetDataFolderPath(string name, bool create)
    {
        string path = Path.GetFullPath(Path.Combine(DataRootPath, name));
        if (create) Directory.CreateDirectory(path);
        return path;
    }

    private string Folder(JsonElement config, string property, string fallback)
    {
        string relative = config.ValueKind == JsonValueKind.Object
            && config.TryGetProperty(property, out JsonElement value)
            && value.ValueKind == JsonValueKind.String
                ? value.GetString()
                : fallback;
        return Path.GetFullPath(Path.Combine(RootPath, relative));
    }
}
