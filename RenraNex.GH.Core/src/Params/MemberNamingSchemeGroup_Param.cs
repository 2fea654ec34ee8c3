/*
 * Registers a Grasshopper parameter that carries single GH_MemberNamingSchemeGroup items, listed
 * under the RenraNex tab in the 00_Params panel.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;


namespace RenraNex.GH.Core.Params
{
    public class MemberNamingSchemeGroup_Param : GH_Param<GH_MemberNamingSchemeGroup>
    {
        public MemberNamingSchemeGroup_Param() : base("Member Naming Scheme Group", "MNSG", "RenraNex Member Naming Scheme Group", "RenraNex", "00_Params", GH_ParamAccess.item ) { }

        public override GH_Exposure Exposure=> GH_Exposure.secondary;

        /// <summary>
        /// This fixed GUID identifies the parameter in saved definitions, so changing it would
        /// break files that already use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a03f28a0-c7f3-4a43-b22f-09ea936c77ea");

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    }
}
