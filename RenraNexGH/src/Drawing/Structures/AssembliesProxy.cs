/*
 * Turns an assembly drawing generator, read from the component's single input, into a structure
 * drawing generator. CreateBase reads input 0 and wraps its value in an AssemblyProxy, which is
 * returned as IDrawingGenerator<Structure>.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Drawings;
using STUDIO.GH.Drawings;
using RenraNex.Structures;
using RenraNex.Assemblies;
using RenraNex.Drawings.Structures;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Base;
using STUDIO.GH.Params;

namespace RenraNexGH.Drawing.Structures
{
    /// <summary>
    /// GH wrapper around RenraNex.Drawings.Structures.AssemblyProxy.
    /// </summary>
    public class AssembliesProxy : StructureDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Set to 1 to match the one input that RegisterInputParams adds.
        /// </summary>
        protected override int BaseInputCount => 1;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this fixed GUID to find the component in saved definitions, so it must
        /// not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FEB0C8BB-107B-4160-B480-78FF98534979");

        public AssembliesProxy() : base("[Structure] Assemblies Proxy", "AProx", "Draws the assemblies of a structure", "RenraNex.Drawings", "Structures") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param<IAssembly>(), "Assembly Drawing Generator", "G", "Assembly drawing generator", GH_ParamAccess.item);
        }

        protected override IDrawingGenerator<Structure> CreateBase(IGH_DataAccess DA)
        {
            var assemblyGenerator = new GH_DrawingGenerator<IAssembly>();
            // If input 0 holds no data, null is returned and no proxy is built.
            if (!DA.GetData(0, ref assemblyGenerator)) return null;
            // The proxy receives the unwrapped Value, not the Grasshopper wrapper object.
            return new AssemblyProxy(assemblyGenerator.Value);
        }
    }
}
