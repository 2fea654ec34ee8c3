using System.Collections;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components;
using Xunit;

namespace STUDIO.GH.Tests
{
    public class LicensedComponentTests
    {
        /// <summary>A licensed component that doubles a number.</summary>
        private sealed class Double_Component : STUDIOLicensedComponent
        {
            public Double_Component() : base("Double", "D", "Doubles a number", "Test", "Test") { }
            protected override Bitmap Icon => null;
            public override Guid ComponentGuid => new Guid("0b6f3a52-3c55-4a8e-9d57-2f1f0e1a7c11");
            protected override void RegisterInputParams(GH_InputParamManager pManager) => pManager.AddNumberParameter("X", "X", "Number", GH_ParamAccess.item);
            protected override void RegisterOutputParams(GH_OutputParamManager pManager) => pManager.AddNumberParameter("Y", "Y", "Twice X", GH_ParamAccess.item);
            protected override void SolveInstance(IGH_DataAccess DA)
            {
                double x = 0;
                if (DA.GetData(0, ref x)) DA.SetData(0, 2 * x);
            }
            public void Solve(IGH_DataAccess DA) => SolveInstance(DA);
        }

        /// <summary>One iteration's data: inputs by index, outputs recorded by index.</summary>
        private sealed class DataAccess : IGH_DataAccess
        {
            public readonly Dictionary<int, object> Inputs = new Dictionary<int, object>(), Outputs = new Dictionary<int, object>();
            public int Iteration => 0;
            public bool GetData<T>(int index, ref T destination)
            {
                if (!Inputs.TryGetValue(index, out object value) || !(value is T typed)) return false;
                destination = typed;
                return true;
            }
            public bool GetDataList<T>(int index, List<T> list) => false;
            public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo { tree = null; return false; }
            public bool SetData(int paramIndex, object data) { Outputs[paramIndex] = data; return true; }
            public bool SetDataList(int paramIndex, IEnumerable data) { Outputs[paramIndex] = data; return true; }
            public bool SetDataTree(int paramIndex, IGH_Structure tree) { Outputs[paramIndex] = tree; return true; }
        }

        [Fact]
        public void SignedOut_HostSolveReportsSignInErrorAndClearsParams_WhileSolveBehindTheCheckSetsOutput()
        {
            var component = new Double_Component();
            ((Param_Number)component.Params.Input[0]).SetPersistentData(21.0);

            component.ComputeData();

            Assert.Contains("STUD-IO user not authenticated. Please sign in.", component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            Assert.True(component.Params.Output[0].VolatileData.IsEmpty);
            Assert.True(component.Params.Input[0].VolatileData.IsEmpty);

            var access = new DataAccess();
            access.Inputs[0] = 21.0;
            component.Solve(access);
            Assert.Equal(42.0, access.Outputs[0]);
        }
    }
}
