using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Regions.Edge;
using RenraNex.GH.Regions.Face;
using RenraNex.GH.Regions.Main;
using RenraNex.GH.Regions.Modifiers;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using Rhino.Geometry;
using Xunit;

namespace RenraNex.GH.Tests
{
    /// <summary>[MOD] Prefer Connection Type on a wall fill's member setup, through Create Region behind the sign-in check; the obsolete Prefer Connection Types on a structure.</summary>
    public class PreferConnectionTypeTests
    {
        [Fact]
        public async Task PreferredHandshakeOnTheWallFillBeforeTheEdgesGivesARegion()
        {
            var handshake = TypeLibrary.Instance.ConnectionTypes.First(t => t.Name == "Stud Handshake");
            var result = await WallFillThenEdges(null);
            Assert.Equal(8, result.Members.Count);
            // Handshakes turn the members to face out of the wall, so the edges meet them as handshakes too.
            Assert.Equal(12, result.Connections.Count);
            Assert.All(result.Connections, c => Assert.Equal(handshake.Id, c.ConnectionTypeId));
        }

        [Fact]
        public async Task PreferredHandshakeAtYJustificationTopWithBothConnectionTypesGivesARegion()
        {
            var library = TypeLibrary.Instance.ConnectionTypes;
            var handshake = library.First(t => t.Name == "Stud Handshake");
            var result = await WallFillThenEdges(2, new GH_ConnectionType(library.First(t => t.Name == "Stud In Plane")), new GH_ConnectionType(handshake));
            // A handshake's members are coplanar at Y justification Bottom and face opposite ways: the solver moves
            // them from Top to Bottom, and every connection holds as a handshake.
            Assert.All(result.Members, m => Assert.Equal(YJustification.Bottom, m.YJustification));
            Assert.Equal(12, result.Connections.Count);
            Assert.All(result.Connections, c => Assert.Equal(handshake.Id, c.ConnectionTypeId));
        }

        [Fact]
        public void PreferConnectionTypesFallsBackToTheNextTypeWhereTheFirstDoesNotFit()
        {
            var library = TypeLibrary.Instance.ConnectionTypes;
            var inPlane = new GH_ConnectionType(library.First(t => t.Name == "Stud In Plane"));
            var handshake = new GH_ConnectionType(library.First(t => t.Name == "Stud Handshake"));
            var extendable = new GH_ConnectionType(library.First(t => t.Name == "Stud Extendable"));
            var connect = new RenraNex.GH.Structures.Changes.ConnectMembers_Component();
            connect.Set("Structure", new GH_Structure(MemberStructureJobTests.Structure("S1", inPlane, handshake, extendable)));
            connect.Set("Connection Type", inPlane);
            connect.Solve();

            // The extendable type needs an R section, so neither corner of the S350 frame takes it: both become
            // handshakes, not whatever type the solver falls back on.
            foreach (var prefer in new GH_Component[] { new Obsolete.StructureChanges.PreferConnectionTypes_Component_OBSOLETE(), new Obsolete.PreferConnectionTypes_Component_OBSOLETE() })
            {
                prefer.Set(0, connect.Out("Structure").Single());
                prefer.Set(1, extendable, handshake);
                prefer.SolveBehindSignIn();
                var result = (Structure)prefer.Out(0).Single().ScriptVariable();
                Assert.Equal(2, result.Connections.Count);
                Assert.All(result.Connections, c => Assert.Equal(handshake.Value.Id, c.ConnectionTypeId));
            }
        }

        // Wall fill (Spacing 600, the handshake preferred) then Member On Edge, both S350 at the given Y justification
        // (null: the components' defaults), through Create Region on a 3000 × 2400 outline with these connection types.
        private static async Task<Region> WallFillThenEdges(int? yJustification, params GH_ConnectionType[] connectionTypes)
        {
            var s350 = new GH_MemberType(TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350"));
            var handshake = TypeLibrary.Instance.ConnectionTypes.First(t => t.Name == "Stud Handshake");
            var prefer = new PreferConnectionType_Component();
            prefer.Set(0, new GH_ConnectionType(handshake));
            prefer.SolveBehindSignIn();
            var setup = MemberSetup(s350, yJustification);
            setup.Set(6, prefer.Out(0).Single());
            setup.SolveBehindSignIn();
            var wallFill = new WallFill_Component();
            wallFill.Set(0, 600.0);
            wallFill.Set(1, new Point3d(0, 0, 0));
            wallFill.Set(2, setup.Out(0).Single());
            wallFill.SolveBehindSignIn();
            var edges = new MemberOnEdge();
            if (yJustification != null)
            {
                var edgeSetup = MemberSetup(s350, yJustification);
                edgeSetup.SolveBehindSignIn();
                edges.Set(0, edgeSetup.Out(0).Single());
            }
            edges.SolveBehindSignIn();
            var recipe = new CreateRecipe();
            recipe.Set(0, wallFill.Out(0).Single(), edges.Out(0).Single());
            recipe.SolveBehindSignIn();

            var region = new CreateRegion();
            region.Set(0, JobTests.WallPSub(3000, 2400));
            region.Set(1, recipe.Out(0).Single());
            region.Set(2, s350);
            if (connectionTypes.Length > 0)
                region.Set(3, connectionTypes);
            // Bounded: a search that does not end fails the test instead of hanging it.
            var solve = Task.Run(region.SolveBehindSignIn);
            Assert.Same(solve, await Task.WhenAny(solve, Task.Delay(TimeSpan.FromSeconds(120))));
            return (Region)region.Out(0).Single().ScriptVariable();
        }

        private static CreateMemberSetup MemberSetup(GH_MemberType memberType, int? yJustification)
        {
            var setup = new CreateMemberSetup();
            setup.Set(1, memberType);
            if (yJustification != null)
                setup.Set(5, yJustification.Value);
            return setup;
        }
    }
}
