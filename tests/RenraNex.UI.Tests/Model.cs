// Test data: a project with one stud machine, one stud member type and a three-member wall.
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Stud.ConnectionTypes.InPlane;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.UI.ViewModels;
using RenraNex.UI.ViewModels.Services.ControlModes;
using STUDIO.Core.Geometry;

namespace RenraNex.UI.Tests
{
    internal static class Model
    {
        /// <summary>A new empty project, made the active one, with an empty undo history.</summary>
        public static RenraNexProject NewProject(string name = "P")
        {
            var project = new RenraNexProject { Name = name };
            RenraNexProject.ActiveProject = project;
            CommandManager.Instance.Clear();
            return project;
        }

        /// <summary>Adds a three-member wall to the project: studs "B" at x=0, "A" at x=600 and track "C" along the bottom, in the XZ plane.</summary>
        public static Structure AddWall(RenraNexProject project, string name = "S1")
        {
            var machine = new StudMachine("M1") { Id = Guid.NewGuid(), Width = 88.9, Height = 41.3, LipWidth = 12.7 };
            var memberType = new StudMemberType(machine) { Id = Guid.NewGuid(), Name = "S350", MaterialThickness = 1.09 };
            project.Machines.Add(machine);
            project.MemberTypes.Add(memberType);

            var builder = new StructureBuilder();
            builder.AddMembers(new[]
            {
                NewMember("B", 0, 0, 0, 2400, memberType),
                NewMember("A", 600, 0, 600, 2400, memberType),
                NewMember("C", 0, 0, 600, 0, memberType),
            });
            builder.AddMemberTypes(new IMemberType[] { memberType });
            builder.AddConnectionTypes(new IConnectionType[] { new StudInPlaneConnectionType { Id = Guid.NewGuid(), Name = "InPlane" } });
            builder.SetStructureName(name);
            Structure structure = builder.GetStructure();
            project.Structures.Add(structure);
            return structure;
        }

        private static Member NewMember(string name, double x0, double z0, double x1, double z1, IMemberType memberType) =>
            new Member(new Line(new Point3d(x0, 0, z0), new Point3d(x1, 0, z1)), name, new Vector3d(0, -1, 0)) { MemberTypeId = memberType.Id };
    }

    /// <summary>The platform view model as a host (Rhino) derives it, without a host document.</summary>
    internal sealed class TestViewModel : PlatformViewModelBase<object, object, Guid>
    {
        public readonly List<Guid> SelectedControls = new List<Guid>();
        public override object PlatformContext => null;
        protected override IControlModeService<object, object, Guid> CreateControlService() =>
            new ControlModeService<object, object, Guid>(new List<IControlMode<object, object, Guid>>(), null);
        public override void SelectControls(IEnumerable<Guid> controlsIds) => SelectedControls.AddRange(controlsIds);
    }
}
