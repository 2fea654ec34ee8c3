// The Revit family service and member placement (RenraNex.Revit) behind Add Structure to Revit.
using Autodesk.Revit.DB;
using ZJustification = Autodesk.Revit.DB.Structure.ZJustification;
using Microsoft.Extensions.Options;
using RenraNex.Members;
using RenraNex.Revit.Interop.Members;
using RenraNex.Revit.Services.Families;
using RenraNex.Revit.Services.Families.Abstractions;
using RenraNex.Revit.Services.Families.Implementations;
using RenraNex.Services;
using RenraNex.Stud.MemberTypes;
using STUDIO.Revit.Transactions;
using Xunit;
using S = STUDIO.Core.Geometry;

namespace RenraNex.Revit.Tests
{
    public class FamilyServiceTests
    {
        /// <summary>
        /// A fresh Document for each test, since xUnit creates a new instance per test.
        /// </summary>
        private readonly Document doc = new Document();

        private List<FamilyInstance> Place(RenraNex.Structures.Structure structure)
        {
            RevitModel.LoadPlugIn();
            var service = RenraNexServices.Get<IRevitFamilyService>();
            using var session = new TransactionSession(doc, "Place");
            // ToList forces every AddMemberInstance to run while the session is still open. A lazy
            // sequence would run after the using block had disposed it.
            return structure.Members.SelectMany(m =>
            {
                var add = new AddMemberInstance(service, m);
                session.Run(add);
                return add.GetCreatedElements().Cast<FamilyInstance>();
            }).ToList();
        }

        [Fact]
        public void TheFamilyIsLoadedOnce_AndEachMemberTypeGetsOneSymbolNamedAfterIt()
        {
            var type = RevitModel.StudType();
            // Differs from StudType in its first dimension (0.5 against 0.3) and has its own Id,
            // so it is a second member type.
            var other = new StudMemberType(0.5, 0.13, 0.03, 0.004, STUDIO.Core.Geometry.Units.LengthUnits.Feet) { Id = Guid.NewGuid() };
            Place(RevitModel.Structure(type, new[] { new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0) }));
            Place(RevitModel.Structure(type, new[] { new S.Point3d(0, 5, 0), new S.Point3d(10, 5, 0) }));
            Place(RevitModel.Structure(other, new[] { new S.Point3d(0, 9, 0), new S.Point3d(10, 9, 0) }));

            // Three placements over two member types load only one family.
            var family = Assert.Single(RevitModel.All<Family>(doc));
            var names = family.GetFamilySymbolIds().Select(id => doc.GetElement(id).Name).ToList();
            // The symbol order is asserted: the family's own "SF_StudMember", then one symbol per
            // member type in order of first use. The second placement of type reuses its symbol.
            Assert.Equal(new[] { "SF_StudMember", type.Name, other.Name }, names);
            Assert.Equal(3, RevitModel.All<FamilyInstance>(doc).Count);
        }

        [Fact]
        public void StudSymbols_ShowOnlyTheirSectionsShape()
        {
            var type = RevitModel.StudType();
            // A U section should make only SF_U_Visible equal 1 on the symbol.
            type.Section = StudSection.U;

            var symbol = Place(RevitModel.Structure(type, new[] { new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0) })).Single().Symbol;

            Assert.Equal("U", symbol.LookupParameter("SF_Section").AsString());
            Assert.Equal(0, symbol.LookupParameter("SF_C_Visible").AsInteger());
            Assert.Equal(1, symbol.LookupParameter("SF_U_Visible").AsInteger());
            Assert.Equal(0, symbol.LookupParameter("SF_R_Visible").AsInteger());
            // The type's LipWidth is written to the symbol as SF_LipLength.
            Assert.Equal(type.LipWidth, symbol.LookupParameter("SF_LipLength").AsDouble(), 9);
        }

        [Fact]
        public void AddMemberInstance_SetsJustificationsIdsAndExtensions()
        {
            var structure = RevitModel.Structure(RevitModel.StudType(), new[] { new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0) });
            var member = structure.Members.Single();
            member.XJustification = XJustification.Left;
            member.YJustification = YJustification.Top;

            var beam = Place(structure).Single();

            // As asserted, member YJustification Top becomes Revit's Z justification Bottom, and
            // XJustification Left becomes Revit's Y justification Left.
            Assert.Equal((int)ZJustification.Bottom, beam.get_Parameter(BuiltInParameter.Z_JUSTIFICATION).AsInteger());
            Assert.Equal((int)Autodesk.Revit.DB.Structure.YJustification.Left, beam.get_Parameter(BuiltInParameter.Y_JUSTIFICATION).AsInteger());
            Assert.Equal(member.Id.ToString(), beam.LookupParameter("SF_Member_Id").AsString());
            Assert.Equal(structure.Id.ToString(), beam.LookupParameter("SF_Structure_Id").AsString());
            Assert.Equal("M1", beam.LookupParameter("SF_Name").AsString());
            // The instance's Start Extension equals the StartExtension of the axis's first
            // segment.
            Assert.Equal(member.Axis.Segments[0].StartExtension, beam.LookupParameter("Start Extension").AsDouble(), 9);
        }

        [Fact]
        public void GetDefaultSymbol_LoadsAStandaloneFamilyByItsKey_AndActivatesTheCachedType()
        {
            RevitModel.LoadPlugIn();
            var service = RenraNexServices.Get<IRevitFamilyService>();
            using var session = new TransactionSession(doc, "Label");

            // Label3d is loaded by its family key alone, with no member placement involved.
            var symbol = service.GetDefaultSymbol(session, FamilyKeys.Label3d);

            Assert.Equal("SF_Label3D", symbol.Name);
            // A second request returns the same cached symbol instance.
            Assert.Same(symbol, service.GetDefaultSymbol(session, FamilyKeys.Label3d));
            Assert.True(symbol.IsActive);
        }

        [Fact]
        public void FamilyFileResolver_FindsFilesInSubfoldersOfTheSearchPaths_AndGivesNullWhenMissing()
        {
            // A unique folder name keeps this run apart from leftovers in the temp folder.
            string root = Path.Combine(Path.GetTempPath(), "families-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Framing"));
            // An empty file is enough, because the resolver is only asked to find the file by
            // name.
            File.WriteAllText(Path.Combine(root, "Framing", "SF_Test.rfa"), "");
            try
            {
                // SF_Test.rfa sits in a Framing subfolder rather than the root, so resolving it
                // shows that subfolders are searched.
                var resolver = new FamilyFileResolver(Options.Create(new RevitFamilyOptions().AddSearchPath(root)));

                Assert.Equal(Path.Combine(root, "Framing", "SF_Test.rfa"), resolver.Resolve("SF_Test.rfa"));
                Assert.Null(resolver.Resolve("SF_Missing.rfa"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
