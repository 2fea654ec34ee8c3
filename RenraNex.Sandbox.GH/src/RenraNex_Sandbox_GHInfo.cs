/*
 * Registers the assembly with Grasshopper as a plugin, supplying its display name, fixed identity
 * and version.
 */
using Grasshopper;
using Grasshopper.Kernel;

using System;

namespace RenraNex.Sandbox.GH
{
    public class RenraNex_Sandbox_GHInfo : GH_AssemblyInfo
    {
        public override string Name => "RenraNex.Sandbox.GH";

        public override System.Drawing.Bitmap Icon => null;

        public override string Description => "";

        /// <summary>
        /// Grasshopper identifies the plugin by this constant Guid, so it must stay the same across
        /// builds.
        /// </summary>
        public override Guid Id => new Guid("ba17b14c-4622-4e87-8fea-0ba59f57a9ca");

        public override string AuthorName => "";

        public override string AuthorContact => "";

        /// <summary>
        /// Reads the version from the compiled assembly, so it follows the assembly's build
        /// settings rather than a value written here.
        /// </summary>
        public override string AssemblyVersion => GetType().Assembly.GetName().Version.ToString();
    }
}
