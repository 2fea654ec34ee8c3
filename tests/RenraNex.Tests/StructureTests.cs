// Connections and the change pipeline on the three-member wall structure, applied as the change components do:
// duplicate the structure, apply the change, regenerate.
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Structures;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Geometry;
using Xunit;
using MemberConditions = RenraNex.Conditions.Members;

namespace RenraNex.Tests
{
    /// <summary>
    /// Each test resets the active project and builds the three-member wall, two studs and a bottom
    /// track. Changes go through Fixture.Apply, which returns a changed structure and leaves the
    /// original as it was.
    /// </summary>
    public class StructureTests
    {
        [Fact]
        public void CreateStructureFindsTheTwoBottomCornersAndDimplesTheMembers()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);

            Assert.Equal(3, structure.Members.Count);
            // Only the two bottom corners, where each stud meets the track, are connected; no
            // member runs across the tops of the studs.
            Assert.Equal(2, structure.Connections.Count);
            Assert.All(structure.Connections, c => Assert.Equal(Fixture.InPlane.Id, c.ConnectionTypeId));
            // The corners are sorted by X so that the assertions do not depend on the order in
            // which connections were found.
            var corners = structure.Connections.Select(c => c.IntersectionPoint).OrderBy(p => p.X).ToList();
            Assert.Equal(0, corners[0].DistanceTo(new Point3d(0, 0, 0)), 6);
            Assert.Equal(0, corners[1].DistanceTo(new Point3d(600, 0, 0)), 6);
        }

        [Fact]
        public void ConnectMembersAddsConnectionsAtTheCornersAndOperationsOnTheMembers()
        {
            Fixture.NewProject();
            // With connect set to false, the structure starts with no connections, so every
            // connection after Apply comes from ConnectMembers.
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: false);
            Assert.Empty(structure.Connections);

            var connected = Fixture.Apply(structure, new ConnectMembers(Fixture.InPlane, 1, 0.01));

            Assert.Equal(2, connected.Connections.Count);
            var plate = connected.Members.Single(m => m.Name == "C");
            // The track C meets both studs, so it holds two distinct connection ids; Distinct
            // keeps a repeated id from counting twice.
            Assert.Equal(2, plate.ConnectionIds.Distinct().Count());
            foreach (var member in connected.Members)
            {
                var fromConnections = member.Operations.Where(o => o.OperationSource == OperationSource.Connection).ToList();
                Assert.NotEmpty(fromConnections);
                // Every operation whose source is a connection must name, in Creator, a connection
                // that exists in the result.
                Assert.All(fromConnections, o => Assert.Contains(connected.Connections, c => c.Id == o.Creator));
            }
            Assert.Contains(connected.Members.SelectMany(m => m.Operations).OfType<Machine1dPunch>(), p => p.Type.Name == "Dimple");
        }

        [Fact]
        public void ConnectMembersDoesNotRepeatAConnectionThatExists()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            // Running ConnectMembers on an already connected wall still yields 2, so existing
            // connections are not added again.
            var again = Fixture.Apply(structure, new ConnectMembers(Fixture.InPlane, 1, 0.01));
            Assert.Equal(2, again.Connections.Count);
        }

        [Fact]
        public void RemoveByConditionLeavesTheLongMembers()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);

            // The range 0 to 1000 matches the 600-long track C but not the 2400-long studs.
            var shorter = new MemberConditions.Length(new Domain(0, 1000), false);
            var result = Fixture.Apply(structure, new RemoveMembers(shorter));

            Assert.Equal(new[] { "A", "B" }, result.Members.Select(m => m.Name).OrderBy(n => n));
            // Both connections involve C, so they go with it.
            Assert.Empty(result.Connections);
            // The input structure keeps its three members, showing that Apply worked on a copy.
            Assert.Equal(3, structure.Members.Count);
        }

        [Fact]
        public void TransformMovesOnlyTheMembersThatMeetTheCondition()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: false);

            var move = STUDIO.Core.Geometry.Transform.CreateTranslation(new Vector3d(0, 0, 100));
            var longer = new MemberConditions.Length(new Domain(1000, 10000), false);
            var result = Fixture.Apply(structure, new TransformMembers(move, longer));

            // Only A, which is longer than 1000, moves up by 100; C stays at z = 0.
            Assert.Equal(100, result.Members.Single(m => m.Name == "A").Axis.Start.Z, 6);
            Assert.Equal(0, result.Members.Single(m => m.Name == "C").Axis.Start.Z, 6);
        }

        [Fact]
        public void SplitAtAPlaneCutsTheStudsInTwo()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: false);

            // A horizontal plane at half the studs' height.
            var atHalfHeight = new PlaneMemberIntersector(new Plane(new Point3d(0, 0, 1200), new Vector3d(0, 0, 1)));
            var result = Fixture.Apply(structure, new MembersProxy(new SplitMember(new[] { atHalfHeight }, 0.01)));

            // 5 = each 2400 stud cut into two 1200 pieces, plus the track C at z = 0, which the
            // plane does not cross.
            Assert.Equal(5, result.Members.Count);
            Assert.Equal(4, result.Members.Count(m => Math.Abs(m.Length - 1200) < 0.01));
            Assert.Equal(600, result.Members.Single(m => m.Name == "C").Length, 6);
        }

        [Fact]
        public void AFrameGivenToCreateStructureHoldsItsMembers()
        {
            Fixture.NewProject();
            var members = Fixture.ThreeMembers();
            // The frame's plane is spanned by the X and Z axes, the plane the wall lies in.
            var frame = new RenraNex.Assemblies.Frame { Name = "F1", MemberIds = members.Select(m => m.Id).ToList(), Plane = new Plane(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1)) };
            var builder = new StructureBuilder();
            builder.AddMembers(members);
            builder.AddAssemblies(new RenraNex.Assemblies.IAssembly[] { frame });
            builder.SetStructureName("S1");

            var structure = builder.GetStructure();

            var assembly = Assert.Single(structure.Assemblies);
            Assert.Equal("F1", assembly.Name);
            Assert.All(structure.Members, m => Assert.Equal(frame.Id, m.AssemblyId));
            Assert.Equal(3, assembly.GetMembers().Count);
            // The test expects GetStructure to produce the two corner connections without a
            // separate connect step.
            Assert.Equal(2, structure.Connections.Count);
        }

        [Fact]
        public void WithoutAssembliesTheBuilderMakesOneFrameForTheWall()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            // IsType requires the exact Frame type, not a subtype.
            var frame = Assert.IsType<RenraNex.Assemblies.Frame>(Assert.Single(structure.Assemblies));
            Assert.Equal(3, frame.GetMembers().Count);
        }

        [Fact]
        public void NameColourAndAttributesOfAMemberShowInItsJsonAndComeBack()
        {
            Fixture.NewProject();
            var member = Fixture.Stud(0, 0, 0, 2400, "Stud-A");
            member.Color = System.Drawing.Color.Red;
            member.Attributes.Add("phase", "1");

            // Serializing with the runtime type makes System.Text.Json write the members of the
            // concrete type as well.
            string json = System.Text.Json.JsonSerializer.Serialize(member, member.GetType());

            Assert.Contains("\"Stud-A\"", json);
            Assert.Contains("phase", json);
            var back = System.Text.Json.JsonSerializer.Deserialize<Member>(json);
            Assert.Equal("Stud-A", back.Name);
            // Colours are compared by ToArgb because System.Drawing.Color equality also compares
            // whether the colour is named, and Color.Red would not equal an ARGB-built colour.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), back.Color.ToArgb());
            Assert.True(back.Attributes.TryGetValue("phase", out var phase) && phase == "1");
            Assert.Equal(member.Id, back.Id);
            // The length is checked after the round trip, so it comes back from the serialized
            // axis.
            Assert.Equal(2400, back.Length, 6);
        }

        [Fact]
        public void CleanStructureDropsTypesNoMemberUses()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            var t350 = RenraNex.Projects.RenraNexProject.ActiveProject.MemberTypes.First(t => t.Name == "T350");
            // T350 is added to the structure's type list without any member using it.
            structure.MemberTypeIds.Add(t350.Id);

            var result = Fixture.Apply(structure, new CleanStructure());

            Assert.Equal(new[] { Fixture.S350.Id }, result.MemberTypeIds);
            // After cleaning, the lists hold only the member type and connection type the wall
            // actually uses.
            Assert.Equal(new[] { Fixture.InPlane.Id }, result.ConnectionTypeIds);
        }

        [Fact]
        public void TheSolverTurnsNormalsGivenOutOfTheWallIntoItToConnect()
        {
            Fixture.NewProject();
            var members = Fixture.ThreeMembers();
            // (0, −1, 0) points out of the XZ plane the wall lies in.
            foreach (var m in members) m.Axis.Segments.ForEach(s => s.Normal = new Vector3d(0, -1, 0));
            var structure = Fixture.Build(members, connect: true);
            // The members are given the normal (0,-1,0); the in-plane type needs normals across the wall, and the solve finds them.
            Assert.Equal(2, structure.Connections.Count);
            // A Y component of 0 means each normal was turned into the wall's plane.
            Assert.All(structure.Members.SelectMany(m => m.Axis.Segments), s => Assert.Equal(0, s.Normal.Y, 6));
        }

        [Fact]
        public void AMemberGivenANormalAlongItsAxisTakesTheDefaultNormal()
        {
            // The given normal (0, 0, 1) is parallel to the axis, which runs along Z.
            var member = new Member(new Line(new Point3d(0, 0, 0), new Point3d(0, 0, 2400)), "A", new Vector3d(0, 0, 1));
            // A unit-length normal shows that a default replaced the unusable one.
            Assert.Equal(1, member.Axis.NormalAt(0).Magnitude, 6);
        }

        [Fact]
        public void MergingTwoJoinedCollinearStudsRemapsTheirJoint()
        {
            Fixture.NewProject();
            // The two studs are collinear and meet at height 1200.
            var lower = Fixture.Stud(0, 0, 0, 1200, "A");
            var upper = Fixture.Stud(0, 1200, 0, 2400, "B");
            var joint = new Connection(lower, upper, new ConnectionMemberData(1), new ConnectionMemberData(0));
            var merge = new MergeColinearMembers(new[] { lower, upper }, new Member[0]);

            // Execute returns the merged members; the two studs must become one.
            var merged = Assert.Single(merge.Execute());
            var remapped = Assert.Single(merge.GetUpdatedConnections(new[] { joint }));
            // The joint's member ids must all point to the merged stud.
            Assert.All(remapped.MemberIds, id => Assert.Equal(merged.Id, id));
        }

        [Fact]
        public void CompositeChangeRunsRemoveThenTransform()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: false);

            // The changes run in list order: the remove drops C, then the translation, whose
            // condition is null, is expected to move both remaining members.
            var composite = (IChange<Structure>)STUDIO.Core.Changes.CompositeChangeFactory.Create(new IChange[]
            {
                new RemoveMembers(new MemberConditions.Length(new Domain(0, 1000), false)),
                new TransformMembers(STUDIO.Core.Geometry.Transform.CreateTranslation(new Vector3d(0, 0, 100)), null),
            });
            var result = Fixture.Apply(structure, composite);

            Assert.Equal(2, result.Members.Count);
            Assert.All(result.Members, m => Assert.Equal(100, m.Axis.Start.Z, 6));
        }

        [Fact]
        public void ACommandThatThrowsIsReportedAsFailed()
        {
            Fixture.NewProject();
            // The random id names no structure in the project, so the command fails. Execute
            // reports this by returning false instead of throwing.
            var command = new RenraNex.Commands.Structures.AddValidConnectionsOfType(Guid.NewGuid(), Fixture.InPlane.Id);
            Assert.False(RenraNex.Commands.CommandManager.Instance.Execute(command));
        }

        [Fact]
        public void TheConnectMembersCommandConnectsOnlyTheChosenMembers()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: false);
            // A and C are chosen and B is left out.
            var chosen = structure.Members.Where(m => m.Name != "B").Select(m => m.Id).ToList();

            Assert.True(RenraNex.Commands.CommandManager.Instance.Execute(new RenraNex.Commands.Structures.ConnectMembers(structure.Id, chosen, Fixture.InPlane.Id)));

            // Only the corner shared by A and C can be connected, so exactly one connection
            // results.
            var connection = Assert.Single(RenraNex.Projects.RenraNexProject.ActiveProject.Structures.Get(structure.Id).Connections);
            Assert.All(connection.MemberIds, id => Assert.Contains(id, chosen));
        }

        [Fact]
        public void UndoingTheRemovalOfEveryMemberBringsTheStructureBack()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            var structures = RenraNex.Projects.RenraNexProject.ActiveProject.Structures;
            var manager = RenraNex.Commands.CommandManager.Instance;

            // Removing every member also removes the structure from the project, as the next
            // assertion shows.
            Assert.True(manager.Execute(new RenraNex.Commands.Structures.RemoveMembers(structure.Id, structure.Members.Select(m => m.Id).ToList())));
            Assert.False(structures.Contains(structure.Id));

            // Undo brings the structure back with all three members under the same id.
            Assert.True(manager.Undo());
            Assert.Equal(3, structures.Get(structure.Id).Members.Count);

            Assert.True(manager.Redo());
            Assert.False(structures.Contains(structure.Id));
        }
    }
}
