// GrasshopperHost: does Grasshopper's part of loading plug-ins. It loads the .gha files (or .dll files that are
// .gha files renamed) given on the command line, or the built plug-ins of this tree when none are given, through
// the stand-in component server, and prints what was loaded and any loading exceptions.
using Grasshopper;
using Grasshopper.Kernel;

namespace GrasshopperHost
{
    public static class Program
    {
        /// <summary>The Grasshopper plug-ins this tree builds (assembly file names), used when no path is given.</summary>
        private static readonly string[] BuiltPlugIns = { "RenraNex.GH.dll", "RenraNex.Sandbox.GH.dll", "DataFlow.GH.dll", "RenraNex.Revit.GH.Loader.dll" };

        public static int Main(string[] args)
        {
            // --revit: open a stand-in Revit document first and load only the Revit loader (RenraNex.Revit.GH.Loader) unless files are given.
            bool revit = args.Contains("--revit");
            if (revit) { args = args.Where(a => a != "--revit").ToArray(); RevitMode.OpenDocument(); }
            var files = args.Length > 0 ? args.ToList() : FindBuiltPlugIns().Where(f => !revit || Path.GetFileName(f) == "RenraNex.Revit.GH.Loader.dll").ToList();
            if (files.Count == 0)
            {
                Console.Error.WriteLine("No plug-in given and none built. Usage: GrasshopperHost <plugin.gha|plugin.dll> ...");
                return 2;
            }

            var server = Instances.ComponentServer;
            bool allLoaded = true;
            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    Console.Error.WriteLine($"Not found: {file}");
                    allLoaded = false;
                    continue;
                }
                Console.WriteLine($"Loading {Path.GetFullPath(file)}");
                allLoaded &= server.LoadExternalFile(file);
            }

            foreach (var library in server.Libraries)
            {
                Console.WriteLine();
                Console.WriteLine($"Plug-in: {library.Name} {library.Version} (assembly {library.Assembly.GetName().Name}, id {library.Id})");
                if (!string.IsNullOrEmpty(library.Description)) Console.WriteLine($"  {library.Description}");
                Console.WriteLine($"  Author: {library.AuthorName} {library.AuthorContact}".TrimEnd());
                Console.WriteLine($"  File: {library.Location}");
                var proxies = server.ObjectProxies.Where(p => p.Library == library).ToList();
                Console.WriteLine($"  Objects: {proxies.Count}");
                foreach (var category in proxies.GroupBy(p => $"{p.Desc.Category} / {p.Desc.SubCategory}").OrderBy(g => g.Key))
                {
                    Console.WriteLine($"    {category.Key}");
                    foreach (var proxy in category.OrderBy(p => p.Desc.Name))
                        Console.WriteLine($"      {proxy.Desc.Name} ({proxy.Desc.NickName}){(proxy.Exposure == GH_Exposure.hidden ? " [hidden]" : "")}");
                }
            }

            WallDefinition.Run(server);

            Console.WriteLine();
            Console.WriteLine($"Loading exceptions: {server.LoadingExceptions.Count}");
            foreach (var exception in server.LoadingExceptions)
                Console.WriteLine($"  {exception.Name}: {exception.Exception?.GetType().Name}: {exception.Exception?.Message}");

            return allLoaded && server.Libraries.Count > 0 ? 0 : 1;
        }

        /// <summary>Looks for the tree's built plug-ins, from the folder holding Directory.Build.props above this program.</summary>
        private static List<string> FindBuiltPlugIns()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Directory.Build.props"))) dir = dir.Parent;
            if (dir == null) return new List<string>();
            return dir.GetDirectories()
                .SelectMany(part => Directory.Exists(Path.Combine(part.FullName, "bin"))
                    ? Directory.GetFiles(Path.Combine(part.FullName, "bin"), "*.*", SearchOption.AllDirectories)
                    : new string[0])
                .Where(f => f.EndsWith(".gha", StringComparison.OrdinalIgnoreCase) || BuiltPlugIns.Contains(Path.GetFileName(f)))
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "revit" + Path.DirectorySeparatorChar))
                .OrderBy(f => f)
                .GroupBy(Path.GetFileName, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .ToList();
        }
    }
}
