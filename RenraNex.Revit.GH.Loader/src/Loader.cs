using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;

namespace RenraNex.Revit.GH.Loader
{
    /// <summary>
    /// Tiny priority-load assembly.
    ///
    /// Version-specific RenraNex Revit files are shipped beside it as:
    ///   revit/{R}/..., where R is the Revit year
    ///
    /// At priority-load time (which is BEFORE Grasshopper enumerates
    /// non-priority assemblies), we detect the running Revit version and
    /// bounce-load the matching assembly. Because this assembly ships WITHOUT
    /// per-Revit imports, it loads cleanly regardless of which Revit hosts it.
    /// </summary>
    public class Loader : GH_AssemblyPriority
    {
        private static string _revitPluginDir;

        public override GH_LoadingInstruction PriorityLoad()
        {
            int? version = GetRevitVersion();
            // Outside Revit, or with no folder for this year, Grasshopper continues loading as
            // normal.
            if (version == null)
                return GH_LoadingInstruction.Proceed;

            string baseDir = Path.GetDirectoryName(GetType().Assembly.Location);
            string pluginDir = Path.Combine(baseDir, "revit", version.ToString());
            if (!Directory.Exists(pluginDir))
                return GH_LoadingInstruction.Proceed;

            _revitPluginDir = pluginDir;
            // The handler is attached before any component file loads, so dependencies beside it
            // in the version folder can be resolved during the load.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveRevitAssembly;
            LoadAllPlugins(pluginDir);

            return GH_LoadingInstruction.Proceed;
        }

        private static void LoadAllPlugins(string directory)
        {
            // ── Load the RenraNex Revit components found in the revit version directory ──
            MethodInfo loadMethod = typeof(GH_ComponentServer).GetMethod(
                "LoadGHA", System.Reflection.BindingFlags.NonPublic | BindingFlags.Instance);
            // LoadGHA is a non-public member looked up by name; if it cannot be found, nothing is
            // loaded and startup continues.
            if (loadMethod == null)
                return;

            string[] gha = Directory.GetFiles(directory, "RenraNex.Revit.GH.dll");
            foreach (string path in gha)
            {
                try
                {
                    GH_ExternalFile ext = new GH_ExternalFile(path);
                    loadMethod.Invoke(Instances.ComponentServer, new object[] { ext, false });
                }
                catch (Exception ex)
                {
                    // A failing file is recorded in Grasshopper's loading exceptions instead of
                    // being thrown, so the other files and startup still proceed.
                    Instances.ComponentServer.LoadingExceptions.Add(
                        new GH_LoadingException("RenraNex Revit Loader: " + Path.GetFileName(path), ex));
                }
            }
        }

        private static Assembly ResolveRevitAssembly(object sender, ResolveEventArgs args)
        {
            // Stays null until PriorityLoad finds a matching version folder, so the handler
            // resolves nothing before then.
            if (_revitPluginDir == null) return null;

            string name = new AssemblyName(args.Name).Name;
            string candidate = Path.Combine(_revitPluginDir, name + ".dll");
            if (!File.Exists(candidate)) return null;

            // Only names with a same-named dll in the version folder are served here; anything
            // else returns null so other resolvers can try.
            return Assembly.LoadFrom(candidate);
        }

        private static int? GetRevitVersion()
        {
            if (AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => a.GetName().Name == "RevitAPI") is not Assembly revitApi)
                return null;

            var ver = revitApi.GetName().Version;
            // Maps the RevitAPI assembly's major version to a year folder name, e.g. major 24
            // gives 2024, so "revit/2024" is probed.
            return 2000 + ver.Major;
        }
    }
}
