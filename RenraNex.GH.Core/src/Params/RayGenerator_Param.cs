/*
 * Adds two Grasshopper parameters for ray generators: a non-generic one holding GH_RayGenerator,
 * and a generic one holding GH_RayGenerator<T>. Both use item access and quarternary exposure
 * under RenraNex / 00_Params.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Runtime.Remoting;

namespace RenraNex.GH.Core.Params
{
    public class RayGenerator_Param : GH_Param<GH_RayGenerator>
    {
        public RayGenerator_Param()
          : base("Ray Generator", "RGen", "Ray Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("5f0a360e-3a8b-4b05-a8b3-fc3e8edd8fdc");
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    }

    public class RayGenerator_Param<T> : GH_Param<GH_RayGenerator<T>>
    {
        /// <summary>
        /// The name includes typeof(T).Name; for example, T = object gives "Ray
        /// Generator&lt;Object&gt;".
        /// </summary>
        public RayGenerator_Param()
          : base($"Ray Generator<{typeof(T).Name}>", "RGen", $"Ray Generator for {typeof(T).Name}", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// A constant GUID, so every closed form of RayGenerator_Param&lt;T&gt; reports the same
        /// component id.
        /// </summary>
        public override Guid ComponentGuid => new Guid("f0b91ce7-c03d-48bf-93cc-1e261a3fde51");
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    }
}
