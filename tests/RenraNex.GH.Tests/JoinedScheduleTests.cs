// Member Schedule and Get Member Detail, joined from RenraNexGH, behind the sign-in check.
using Grasshopper.Kernel.Types;
using RenraNex.GH.Comparers.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Members;
using RenraNex.GH.Structures.Changes;
using RenraNex.GH.Structures.Main;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNexGH.IO;
using RenraNexGH.Members;
using Rhino.Geometry;
using STUDIO.Core.Export;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    public class JoinedScheduleTests
    {
        private static List<string> ScheduleRows(bool order)
        {
            RenraNexProject.OpenNew();
            var length = new Length_Component();
            length.Set(0, 0.1);
            length.SolveBehindSignIn();

            var schedule = new MemberSchedule_Component();
            schedule.Set(0, MemberStructureJobTests.Members().ToArray());
            schedule.Set(2, "Length", "Quantity");
            schedule.Set(3, length.Out(0).Single());
            if (order) schedule.Set(4, length.Out(0).Single());
            schedule.SolveBehindSignIn();
            var csv = (CSV)schedule.Out(0).Single().ScriptVariable();
            Assert.Equal("Length,Quantity", csv.Header.ToString());
            return csv.Rows.Select(r => r.ToString()).ToList();
        }

        [Fact]
        public void MemberScheduleWritesOneRowPerLengthInLengthOrder()
        {
            // The two 2400 studs share a row; ordered by length, the 600 plate comes first.
            Assert.Equal(new[] { "600,1", "2400,2" }, ScheduleRows(order: true));
            Assert.Equal(new[] { "2400,2", "600,1" }, ScheduleRows(order: false));
        }

        [Fact]
        public void MemberDetailGivesThePunchCurvesOfEachProfileFace()
        {
            // The library's S350 has a machine, which gives the SERVICE punch its shape.
            var s350 = new GH_MemberType(TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350"));
            var create = new CreateMember_Component();
            create.Set(0, WallLines);
            create.Set(2, new Vector3d(0, -1, 0));
            create.Set(3, s350);
            create.SolveBehindSignIn();
            var structure = new CreateStructure_Component();
            structure.Set(0, create.Out(0).ToArray());
            structure.Set(2, s350);
            structure.SolveBehindSignIn();

            var punch = new AddPunch_Component();
            punch.Set("Structure", structure.Out(0).Single());
            punch.Set("Intersector", new LineCurve(new Point3d(-100, 0, 1200), new Point3d(700, 0, 1200)));
            punch.Set("Operation Type", "SERVICE");
            punch.Solve();
            var members = ((Structure)punch.Out("Structure").Single().ScriptVariable()).Members;

            var detail = new GetDetailMemberGeometry_Component();
            var counts = members.Select(m =>
            {
                detail.Set(0, new GH_Member(m));
                detail.SolveBehindSignIn();
                return Enumerable.Range(1, 5).Select(i => detail.Out(i).Count).ToArray();
            }).ToList();
            // Web, left and right flange, left and right lip: the service hole on each stud's web,
            // the dimples of the connections on both flanges (one on a stud, one at each plate end).
            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, counts[0]);
            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, counts[1]);
            Assert.Equal(new[] { 0, 2, 2, 0, 0 }, counts[2]);
        }
    }
}
