/*
 * Describes the plugin assembly to Grasshopper by overriding GH_AssemblyInfo: a display name, an
 * icon shared with the components, an empty description, a fixed Id and author details.
 */
using System;
using Grasshopper.Kernel;

namespace RenraNexGH.Plugin
{
    public class RenraNexGHInfo : GH_AssemblyInfo
    {
        public override string Name => "RenraNexGH";

        public override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override string Description => "";

        /// <summary>
        /// Grasshopper identifies the assembly by this GUID, so it must stay constant across
        /// builds.
        /// </summary>
        public override Guid Id => new Guid("4b975944-55b2-46dc-bfb7-5992197554b3");

        public override string AuthorName => "Northwind Design";

        public override string AuthorContact => "info@northwind-design.example";
    }
}
