/*
 * Supplies the name, description, author, identifier and version that Grasshopper reads for the
 * loader assembly.
 */
using System;
using System.Reflection;
using Grasshopper.Kernel;

namespace RenraNex.Revit.GH.Loader
{
    public class LoaderInfo : GH_AssemblyInfo
    {
        public override string Name => "RenraNex.Revit.GH.Loader";
        public override string Description =>
            "Loads version-specific RenraNex Revit components when running inside Rhino.Inside.Revit";
        public override string AuthorName => "STUDIO";
        public override string AuthorContact => "";
        /// <summary>
        /// A new Guid is built on each read, but from a constant string, so the identifier never
        /// changes.
        /// </summary>
        public override Guid Id => new Guid("520dcbbb-6897-47d3-8d11-02042540a038");
        /// <summary>
        /// Falls back to "0.0.0" when the assembly has no version.
        /// </summary>
        public override string Version => GetType().Assembly.GetName().Version?.ToString() ?? "0.0.0";
    }
}
