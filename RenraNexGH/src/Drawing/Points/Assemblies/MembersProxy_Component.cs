/*
 * Component that adapts a member point generator for use with assemblies by wrapping it in a
 * MembersProxy. The base class adds an optional assembly condition input after it.
 */
using Grasshopper.Kernel;
using RenraNex.Assemblies;
using RenraNex.Drawings.Points.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Drawings.Generators.Points;
using System;

namespace RenraNexGH.Drawing.Points.Assemblies
{
    public class MembersProxy_Component : AssemblyPointGeneratorComponentBase
    {
        /// <summary>
        /// The member generator is the only own input, so the assembly condition lands at index 1.
        /// </summary>
        protected override int BaseInputCount => 1;

        #region Basic Boilerplate

        public MembersProxy_Component()
          : base("[Assembly] Members Proxy", "MemProx", "Use member point generators with an assembly",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override System.Guid ComponentGuid
            => new System.Guid("D61911AB-4C03-4C06-BC2D-E86626125099");

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param<Member>(), "Member Point Generator", "G", "Member Point Generator", GH_ParamAccess.item);
        }

        protected override IPointGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            // The GetData result is ignored, so with nothing connected MembersProxy receives the
            // Value of the default-constructed goo.
            GH_PointGenerator<Member> pointGeneratorGoo = new();
            DA.GetData(0, ref pointGeneratorGoo);

            return new MembersProxy(pointGeneratorGoo.Value);
        }
    }
}
