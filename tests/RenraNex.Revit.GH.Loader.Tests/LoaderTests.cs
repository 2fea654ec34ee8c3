/*
 * Checks that the loader's priority load returns Proceed and adds libraries to Grasshopper's
 * component server only when RevitAPI is loaded. The outside case compares the server's library
 * and error counts before and after the call, all in the test's own domain. The inside case writes
 * a generated plug-in into a revit/2024 folder under the test bin. It then starts a separate
 * AppDomain, where RevitDomainRun loads RevitAPI.dll from the bin before calling the loader. Run
 * passes its results back across the domain boundary as plain strings.
 */
using System.Reflection;
using System.Reflection.Emit;
using Grasshopper;
using Grasshopper.Kernel;
using Xunit;

namespace RenraNex.Revit.GH.Loader.Tests
{
    public class LoaderTests
    {
        [Fact]
        public void OutsideRevit_PriorityLoadProceedsAndLoadsNothing()
        {
            // The premise of this test is that no assembly named RevitAPI is loaded in this
            // domain.
            Assert.DoesNotContain(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == "RevitAPI");
            var server = Instances.ComponentServer;
            // The counts are taken before the call, so the assertions show the loader added
            // nothing, whatever the shared server already held.
            int libraries = server.Libraries.Count, errors = server.LoadingExceptions.Count;

            Assert.Equal(GH_LoadingInstruction.Proceed, new Loader().PriorityLoad());

            Assert.Equal(libraries, server.Libraries.Count);
            Assert.Equal(errors, server.LoadingExceptions.Count);
        }

        [Fact]
        public void InsideRevit2024_LoadsRevitFolderPluginThroughComponentServer()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.Combine(bin, "revit", "2024");
            Directory.CreateDirectory(folder);
            EmitPlugin(folder, "RenraNex.Revit.GH");
            // A new domain is needed because an assembly loaded into a domain cannot be unloaded
            // again. ApplicationBase is the bin folder, so the test and loader assemblies resolve
            // there.
            var domain = AppDomain.CreateDomain("Revit 2024", null, new AppDomainSetup { ApplicationBase = bin });
            try
            {
                // RevitDomainRun derives from MarshalByRefObject, so this gives a proxy and Run
                // executes inside the new domain.
                var run = (RevitDomainRun)domain.CreateInstanceAndUnwrap(typeof(RevitDomainRun).Assembly.FullName, typeof(RevitDomainRun).FullName);
                string[] result = run.Run(Path.Combine(bin, "RevitAPI.dll"));

                Assert.Equal("Proceed", result[0]);
                // Single over everything after the instruction means exactly one library was
                // loaded and no "!"-prefixed error was reported.
                Assert.Equal(Path.Combine(folder, "RenraNex.Revit.GH.dll"), Assert.Single(result.Skip(1)));
            }
            finally
            {
                // The domain is unloaded before the folder holding the emitted plug-in is deleted.
                AppDomain.Unload(domain);
                Directory.Delete(Path.Combine(bin, "revit"), true);
            }
        }

        /// <summary>Writes a minimal plug-in: an assembly whose only type is a GH_AssemblyInfo.</summary>
        private static void EmitPlugin(string folder, string name)
        {
            // Save access with folder as the directory makes Save write the file into folder. The
            // module's file name matches the name passed to Save.
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            var module = assembly.DefineDynamicModule(name, name + ".dll");
            // A public class deriving from GH_AssemblyInfo, with a public default constructor, is
            // the whole plug-in.
            var info = module.DefineType(name + ".Info", TypeAttributes.Public | TypeAttributes.Class, typeof(GH_AssemblyInfo));
            info.DefineDefaultConstructor(MethodAttributes.Public);
            info.CreateType();
            assembly.Save(name + ".dll");
        }
    }

    /// <summary>Runs the loader in a domain where RevitAPI (version 24) is loaded; returns the instruction, then each loaded library's file (errors prefixed "!").</summary>
    public class RevitDomainRun : MarshalByRefObject
    {
        /// <summary>
        /// RevitAPI is loaded before PriorityLoad so the loader finds it in this domain. The array
        /// holds the instruction, then each library location, then each error.
        /// </summary>
        public string[] Run(string revitApiPath)
        {
            Assembly.LoadFrom(revitApiPath);
            var instruction = new Loader().PriorityLoad();
            var server = Instances.ComponentServer;
            return new[] { instruction.ToString() }
                .Concat(server.Libraries.Select(l => l.Location))
                .Concat(server.LoadingExceptions.Select(e => "!" + e))
                .ToArray();
        }
    }
}
