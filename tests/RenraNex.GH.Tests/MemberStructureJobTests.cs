/*
 * Builds shared fixtures and tests member and structure components against them: three wall lines,
 * a generic S350 stud type, the members those lines make, and a structure from them. Each fixture
 * runs a component through SolveBehindSignIn and unwraps its single output. Stud350 is built once
 * and reused by Members and Structure, so every member and structure made here carries that same
 * type instance. Other test classes pull these fixtures in through using static. One test instead
 * solves the component inside a GH_Document to see the sign-in error the host reports.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Members;
using RenraNex.GH.Structures.Main;
using RenraNex.Members;
using RenraNex.Structures;
using Rhino.Geometry;
using Xunit;

namespace RenraNex.GH.Tests
{
    /// <summary>Members and a structure built directly, and the licence gate on the host's full solve.</summary>
    public class MemberStructureJobTests
    {
        /// <summary>
        /// Two vertical 2400 studs at X 0 and X 600, and a 600 plate joining their feet along X.
        /// All three lie in the plane Y = 0.
        /// </summary>
        internal static readonly LineCurve[] WallLines =
        {
            new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 2400)),
            new LineCurve(new Point3d(600, 0, 0), new Point3d(600, 0, 2400)),
            new LineCurve(new Point3d(0, 0, 0), new Point3d(600, 0, 0)),
        };

        /// <summary>S350: the generic stud member type.</summary>
        internal static GH_MemberType S350()
        {
            var create = new CreateGenericStudMemberType_Component();
            create.Set(0, "S350");
            create.Set(1, 88.9);
            create.Set(2, 41.3);
            create.Set(3, 12.7);
            create.Set(4, 1.09);
            create.SolveBehindSignIn();
            return (GH_MemberType)create.Out(0).Single();
        }

        /// <summary>
        /// A static readonly field, so the S350 component is solved once, when the class is first
        /// used. Every later call reads this instance.
        /// </summary>
        internal static readonly GH_MemberType Stud350 = S350();

        internal static List<GH_Member> Members()
        {
            var create = new CreateMember_Component();
            create.Set(0, WallLines);
            // All three members take the normal (0, −1, 0). Input 1 is left unset.
            create.Set(2, new Vector3d(0, -1, 0));
            create.Set(3, Stud350);
            create.SolveBehindSignIn();
            // The members come out in the order of WallLines. Cast throws if an output is not a
            // GH_Member.
            return create.Out(0).Cast<GH_Member>().ToList();
        }

        internal static Structure Structure(string name = "S1", params GH_ConnectionType[] connectionTypes)
        {
            var create = new CreateStructure_Component();
            create.Set(0, Members().ToArray());
            create.Set(2, Stud350);
            // The connection types always go to input 3, even when the array is empty. The name
            // goes to input 5.
            create.Set(3, connectionTypes);
            create.Set(5, name);
            create.SolveBehindSignIn();
            return create.Out<Structure>(0).Single();
        }

        [Fact]
        public void ThreeLinesMakeAStructureThatDeconstructsIntoItsMembers()
        {
            var members = Members();
            Assert.Equal(3, members.Count);
            // Index 0 is the first 2400 stud and index 2 is the 600 plate, matching the order of
            // WallLines.
            Assert.Equal(2400, members[0].Value.Length, 6);
            Assert.Equal(600, members[2].Value.Length, 6);

            var deconstruct = new DeconstructStructure_Component();
            deconstruct.Set(0, new GH_Structure(Structure()));
            deconstruct.SolveBehindSignIn();

            Assert.Equal("S1", deconstruct.Out<string>(0).Single());
            // Output 0 returns the default name S1. Output 1 returns one item per member, three in
            // all.
            Assert.Equal(3, deconstruct.Out(1).Count);
        }

        [Fact]
        public void DeconstructMemberGivesTheJustificationsAsIntegers()
        {
            var create = new CreateMember_Component();
            create.Set(0, WallLines[0]);
            create.Set(3, Stud350);
            // Justifications 2 and 1 are given as integers on inputs 5 and 6. Deconstruct returns
            // them unchanged on outputs 5 and 6.
            create.Set(5, 2);
            create.Set(6, 1);
            create.SolveBehindSignIn();
            var deconstruct = new DeconstructMember_Component();
            deconstruct.Set(0, create.Out(0).Single());
            deconstruct.SolveBehindSignIn();

            Assert.Equal(2, deconstruct.Out<int>(5).Single());
            Assert.Equal(1, deconstruct.Out<int>(6).Single());
        }

        [Fact]
        public void StudMemberTypeFromTheInstalledMachineTakesTheMachineWidthAsItsWidth()
        {
            var create = new CreateStudMemberType_Component();
            // Single throws unless the library holds exactly one machine.
            create.Set(1, new GH_Machine(RenraNex.Projects.TypeLibrary.Instance.Machines.Single()));
            create.SolveBehindSignIn();
            var type = create.Out<IMemberType>(0).Single();

            Assert.Equal((88.9, 41.3, "889S413-0"), (type.Width, type.Height, type.Name));
        }

        [Fact]
        public void HostSolveOfALicensedComponentEndsInTheSignInErrorWithEmptyOutputs()
        {
            // Unlike every other fixture, this one solves through a real GH_Document and skips
            // SolveBehindSignIn, so the sign-in check runs and fails.
            var create = new CreateMember_Component();
            create.Set(0, WallLines);
            var document = new GH_Document();
            document.AddObject(create, false);
            document.NewSolution(false);

            Assert.Contains("STUD-IO user not authenticated. Please sign in.", create.Errors());
            Assert.True(create.Params.Output[0].VolatileData.IsEmpty);
            // Even the collected input data is empty, so the failed check leaves nothing behind on
            // either side of the component.
            Assert.True(create.Params.Input[0].VolatileData.IsEmpty);
        }

        [Fact]
        public void CreateMemberRejectsAnAxisThatIsNotSegmented()
        {
            var create = new CreateMember_Component();
            // A full circle is one arc with no segments, so no member axis can be made from it.
            // The output stays empty and the component reports this error.
            create.Set(0, new ArcCurve(new Circle(Plane.WorldXY, 100)));
            create.SolveBehindSignIn();

            Assert.Empty(create.Out(0));
            Assert.Contains("Provided curve cannot be converted to a member axis.", create.Errors());
        }
    }
}
