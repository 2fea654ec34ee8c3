/*
 * Turns a condition written for assemblies into a condition on members by wrapping the incoming
 * assembly condition in an AssemblyProxy. SolveInstance reads the single input, builds the proxy
 * and writes it to the single output, which is typed as a plain condition rather than a member
 * condition. With no input the method returns early and the output stays empty.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Conditions.Members
{
    public class AssemblyProxy_Component : STUDIOLicensedComponent
    {
        public AssemblyProxy_Component() : base("(Member) Assembly Proxy", "AsmblyProx", "Condition that uses a member's assembly as a proxy", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<IAssembly>(), "Assembly Condition", "A", "Assembly Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<IAssembly> assemblyCondition = new GH_Condition<IAssembly>();
            if (!DA.GetData(0, ref assemblyCondition))
                return;

            // The proxy receives the unwrapped condition from Value, not the Grasshopper wrapper
            // around it.
            RenraNex.Conditions.Members.AssemblyProxy assemblyProxy = new RenraNex.Conditions.Members.AssemblyProxy(assemblyCondition.Value);
            DA.SetData(0, new GH_Condition(assemblyProxy));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so changing it
        /// breaks files that already hold the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("C1D8E53B-024E-4D34-B621-03A0F3B8E572");
    }
}
