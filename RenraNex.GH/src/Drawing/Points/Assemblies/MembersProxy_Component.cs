/*
 * Provides a component that wraps a member point generator in MembersProxy so it can be used where
 * an assembly point generator is expected, with the inherited optional condition applying to
 * assemblies.
 */
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.Drawings.Points.Assemblies;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Drawing.Points.Assemblies
{
    public class MembersProxy_Component : AssemblyPointGeneratorComponentBase
    {
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override System.Guid ComponentGuid => new System.Guid("D61911AB-4C03-4C06-BC2D-E86626125099");
        public MembersProxy_Component() : base("[Assembly] Members Proxy", "MemProx", "Use member point generators with an assembly",
            "RenraNex.Drawings", "Point")
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // This is the only own input, matching BaseInputCount 1, so the assembly condition
            // decorator follows at index 1.
            pManager.AddParameter(new PointGenerator_Param<Member>(), "Member Point Generator", "G", "Member Point Generator", GH_ParamAccess.item);
        }
        protected override IPointGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            var generatorGoo = new GH_PointGenerator<Member>();
            // If no item is read, the freshly constructed goo's Value is passed to MembersProxy
            // unchanged.
            DA.GetData(0, ref generatorGoo);
            return new MembersProxy(generatorGoo.Value);
        }
    }
}
