/*
 * Assembly metadata that Grasshopper reads to identify this plugin: name, id and version, with no
 * icon and empty description and author fields.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNex.Revit.GH
{
    public class RenraNex_Revit_GHInfo : GH_AssemblyInfo
    {
        public override string Name => "RenraNex.Revit.GH";
        public override Bitmap Icon => null;

        public override string Description => "";

        public override Guid Id => new Guid("5ececb70-278e-40c1-a406-daf2de7647d8");

        public override string AuthorName => "";

        public override string AuthorContact => "";

        /// <summary>
        /// The version is read at run time from the assembly's own version attribute.
        /// </summary>
        public override string AssemblyVersion => GetType().Assembly.GetName().Version.ToString();
    }
}
