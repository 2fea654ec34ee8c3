/*
 * Describes the plugin assembly to Grasshopper through fixed overrides of name, icon, description,
 * author fields and identifier.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Plugin
{
    public class RenraNexGHInfo : GH_AssemblyInfo
    {
        public override string Name => "RenraNexGH";
        public override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override string Description => "";
        /// <summary>
        /// Grasshopper identifies the assembly by this fixed GUID, so changing it makes the plugin
        /// look like a different one.
        /// </summary>
        public override Guid Id => new Guid("4b975944-55b2-46dc-bfb7-5992197554b3");
        public override string AuthorName => "Example Vendor";
        public override string AuthorContact => "info@vendor.example";
    }
}
