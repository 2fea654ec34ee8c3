using DataFlow.GH.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Xunit;

namespace DataFlow.GH.Tests
{
    public class DataFlowComponentTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "dataflow-" + Guid.NewGuid().ToString("N"));
        private readonly GH_Document document = new GH_Document();

        public DataFlowComponentTests()
        {
            string definitions = Path.Combine(root, "definitions", "site");
            Directory.CreateDirectory(definitions);
            File.WriteAllText(Path.Combine(root, "dataflow.json"), "{}");
            document.FilePath = Path.Combine(definitions, "model.gh");
        }

        public void Dispose() => Directory.Delete(root, true);

        private static string Output(GH_Component component, int index) => component.Params.Output[index].VolatileData.AllData(true).Single().ToString();

        [Fact]
        public void GetDataFlowProject_FindsConfigTwoFoldersAboveSavedDocument()
        {
            var component = new DataFlowProject_Component();
            document.AddObject(component, false);
            document.NewSolution(false);

            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.Equal(root, Output(component, 0));
            Assert.Equal(Path.Combine(root, "data"), Output(component, 1));
            Assert.Equal(Path.Combine(root, "steps"), Output(component, 2));
            Assert.Equal(Path.Combine(root, "dataflow.json"), Output(component, 3));
        }

        [Fact]
        public void GetDataFolder_WithCreateShown_CreatesTheNamedFolder()
        {
            var component = new DataFolderPath_Component();
            ((Param_String)component.Params.Input[0]).SetPersistentData("survey");
            var create = (Param_Boolean)component.CreateParameter(GH_ParameterSide.Input, 1);
            component.Params.RegisterInputParam(create, 1);
            create.SetPersistentData(true);

            document.AddObject(component, false);
            document.NewSolution(false);

            string expected = Path.Combine(root, "data", "survey");
            Assert.Equal(expected, Output(component, 0));
            Assert.True(Directory.Exists(expected));
        }
    }
}
