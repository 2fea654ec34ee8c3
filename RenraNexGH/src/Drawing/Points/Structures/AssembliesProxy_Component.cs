/*
 * Turns an assembly-level point generator into a structure-level one. SolveInstance reads the
 * single input and stops early if it is absent. Otherwise it wraps the value in an AssembliesProxy
 * and sends that proxy out on the single output, boxed in GH_PointGenerator.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Points.Structures
{
    public class AssembliesProxy_Component : STUDIOLicensedComponent
    {
        public AssembliesProxy_Component()
            : base("[Structure] Assemblies Proxy", "AProx",
                   "Generate points from a structure's assemblies",
                   "RenraNex.Drawings", "Point") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access means SolveInstance runs once per generator in the incoming data, making
            // one proxy each time.
            pManager.AddParameter(new PointGenerator_Param<IAssembly>(), "Assembly Point Generator",
                "G", "Assembly Point Generator", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Structure Point Generator",
                "G", "Structure Point Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The empty goo only serves as the target for GetData, and its Value is what the proxy
            // wraps.
            var ag = new GH_PointGenerator<IAssembly>();
            // A missing assembly generator leaves the output unset instead of giving a proxy
            // around null.
            if (!DA.GetData(0, ref ag)) return;

            // The assembly-level point generator is wrapped, so the output works on structures and
            // not on single assemblies.
            var proxy = new RenraNex.Drawings.Points.Structures.AssembliesProxy(ag.Value);
            DA.SetData(0, new GH_PointGenerator(proxy));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies saved instances of the component by this Guid, so the value must
        /// stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("AA38BF87-103E-4B23-8B40-DC9E5BF06B46");
    }
}
