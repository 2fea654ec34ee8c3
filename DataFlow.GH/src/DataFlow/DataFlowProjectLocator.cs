// Finds the Data Flow project that holds a file or folder: the nearest config file upward from it.
using System.IO;

namespace DataFlow;

public static class DataFlowProjectLocator
{
    public static DataFlowProject Find(string startPath, string configFileName)
    {
        string fullPath = Path.GetFullPath(startPath);
        DirectoryInfo folder = Directory.Exists(fullPath)
            ? new DirectoryInfo(fullPath)
            : new FileInfo(fullPath).Directory;
        for (; folder != null; folder = folder.Parent)
        {
            string configPath = Path.Combine(folder.FullName, configFileName);
            if (File.Exists(configPath)) return DataFlowProject.Open(configPath);
        }
        throw new FileNotFoundException($"No {configFileName} found in '{startPath}' or any folder above it.");
    }
}
