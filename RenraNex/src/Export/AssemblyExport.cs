/*
 * Builds the export data once, in the constructor: one item per member type in each assembly, from
 * that type's machine. Export then writes each collected item to the directory given at
 * construction.
 */
using STUDIO.Core.Export;
using RenraNex.Assemblies;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Export;

public class AssemblyExport
{
    public IEnumerable<IAssembly> Assemblies { get; private set; }
    private string _exportDirectory;

    public AssemblyExport(IAssembly assembly, string directoryPath) : this([assembly], directoryPath)
    {
    }
    public List<IExportableData> ExportableData { get; set; } = [];

    public AssemblyExport(IEnumerable<IAssembly> assemblies, string directoryPath)
    {
        Assemblies = assemblies;
        _exportDirectory = directoryPath;
        CreateExportData();
    }

    private void CreateExportData()
    {
        ExportableData.Clear();
        foreach (var assembly in Assemblies)
        {
            var groups = assembly.GetMembers().GroupBy(m => m.MemberType);

            foreach (var group in groups)
            {
                // A Structure keeps its own name; any other assembly is prefixed with its parent's
                // name, so parent "L1" and assembly "W3" give "L1_W3". A null parent throws.
                var fileName = ((IRenraNexObject)assembly).Name;

                if (assembly is not Structure)
                    fileName = assembly.Parent!.Name + "_" + fileName;

                // Members are sorted by name before they are handed to the machine, so the rows
                // follow that order.
                var members = group.OrderBy(x => x.Name);

                // Groups whose member type is null or has no machine are skipped and produce no
                // output.
                if (group.Key?.Machine is { } machine)
                {
                    var exportData = machine.CreateExportData(_exportDirectory, fileName, members);
                    ExportableData.Add(exportData);
                }
            }
        }
    }

    public void Export()
    {
        foreach (var data in ExportableData)
        {
            data.Export(_exportDirectory);
        }
    }
}
