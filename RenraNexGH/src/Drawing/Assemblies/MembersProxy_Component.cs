/*
 * Turns a member drawing generator into an assembly drawing generator through MembersProxy. The
 * inherited style and condition inputs are placed after its one input.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using RenraNex.Drawings.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNexGH.Base;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Assemblies
{
    public class MembersProxy_Component
        : AssemblyDrawingGeneratorComponentBase
    {
        /// <summary>
        /// With one own input, the inherited decorator inputs land at indices 1 and 2 in
        /// CreateParameter.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("6AE7D6C5-14E6-40F6-9BC0-B92289B3AD85");


        public MembersProxy_Component()
            : base("[Assembly] Members Proxy", "MemProx", "Draws the members of an assembly", "RenraNex.Drawings", "Assemblies")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<Member>(), "Member Drawing Generator", "G", "Member drawing generator", GH_ParamAccess.item);
        }

        protected override IDrawingGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            GH_DrawingGenerator<Member> param = new GH_DrawingGenerator<Member>();
            // If the member generator input has no data, null is returned and no MembersProxy is
            // built.
            if (!DA.GetData(0, ref param))
            {
                return null;
            }

            return new MembersProxy(param.Value);
        }
    }
}
