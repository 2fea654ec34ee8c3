/*
 * Gives Grasshopper the metadata it reads to identify this plugin assembly: its display name, a
 * fixed GUID Id, author name and contact. No icon is supplied, since Icon returns null.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex;
using RenraNex.Connections;
using RenraNex.Projects;
using RenraNexGH.Params;

namespace RenraNexGH
{
    public class RenraNexGHInfo : GH_AssemblyInfo
    {
        public override string Name => "RenraNexGH";

        public override Bitmap Icon => null;

        public override string Description => "";

        public override Guid Id => new Guid("4b975944-55b2-46dc-bfb7-5992197554b3");

        public override string AuthorName => "Framewright Labs";

        public override string AuthorContact => "info@framewright.example";
    }
}
