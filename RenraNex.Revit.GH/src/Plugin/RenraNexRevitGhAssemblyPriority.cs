/*
 * Runs as Grasshopper loads the assembly, so it fills the RenraNexServices container before any
 * component resolves services. It registers the RenraNex Revit services, then adds a family search
 * path under the plugin folder and builds the container.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Microsoft.Extensions.DependencyInjection;
using RenraNex.Services;
using System.IO;
using RenraNex.Revit.Services;
using Microsoft.Extensions.DependencyInjection.Extensions;
using RenraNex.Revit.Services.Families.Abstractions;


namespace RenraNex.Revit.GH.Plugin
{
    public class RenraNexRevitGhAssemblyPriority : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            RenraNexServices.Register(s =>
            {
                s.AddRenraNexRevit();
            });

            // Register file-system based Revit family search paths
            RenraNexServices.Register(s =>
            {
                s.Configure<RevitFamilyOptions>(options =>
                {
                    // Location is the DLL file path, so Parent is its folder and Parent.Parent the
                    // folder above it; for root/bin/Plugin.dll the search path becomes
                    // root/content/Families.
                    var pluginRoot = new DirectoryInfo(typeof(RenraNexRevitGhAssemblyPriority).Assembly.Location).Parent.Parent.FullName;
                    options.AddSearchPath(Path.Combine(pluginRoot, "content", "Families"));
                });
            }).Build();

            // Proceed tells Grasshopper to continue loading this assembly.
            return GH_LoadingInstruction.Proceed;
        }

    }


}
