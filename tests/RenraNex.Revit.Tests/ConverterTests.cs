// The element converters (RenraNex.Revit) that the Revit import components (RenraNex.Revit.GH) build and run.
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Members;
using RenraNex.Revit.GH.Components.FromRevit;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using RenraNex.Revit.Interop.Members;
using RenraNex.Revit.Logging;
using RenraNex.Revit.Services.Families.Abstractions;
using RenraNex.Services;
using STUDIO.Revit.Transactions;
using Xunit;
using S = STUDIO.Core.Geometry;

namespace RenraNex.Revit.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test works on its own empty
        /// Document.
        /// </summary>
        private readonly Document doc = new Document();

        /// <summary>Places a member through Add Member Instance, as Add Structure to Revit does.</summary>
        private FamilyInstance Place(S.Point3d a, S.Point3d b, XJustification x = XJustification.Center, YJustification y = YJustification.Middle)
        {
            // Registers the services first, so RenraNexServices.Get below can resolve
            // IRevitFamilyService.
            RevitModel.LoadPlugIn();
            // A structure built from one two-point axis has exactly one member, and Single asserts
            // that.
            var member = RevitModel.Structure(RevitModel.StudType(), new[] { a, b }).Members.Single();
            member.XJustification = x;
            member.YJustification = y;
            using var session = new TransactionSession(doc, "Place");
            var add = new AddMemberInstance(RenraNexServices.Get<IRevitFamilyService>(), member);
            session.Run(add);
            // A one-segment axis gives one created element, which is the placed framing instance.
            return (FamilyInstance)add.GetCreatedElements().Single();
        }

        private ConversionContext Context() => new ConversionContext(doc, null);

        [Fact]
        public void MemberConverter_Default_ReadsAxisNameAndJustificationsBackFromPlacedFraming()
        {
            // Left and Top differ from the Center and Middle defaults, so reading them back shows
            // a real round trip.
            var beam = Place(new S.Point3d(1, 2, 3), new S.Point3d(11, 2, 3), XJustification.Left, YJustification.Top);

            var member = MemberConverter.Default().Convert(beam, Context());

            Assert.Equal(1, member.Axis.Start.X, 9);
            Assert.Equal(11, member.Axis.End.X, 9);
            Assert.Equal(3, member.Axis.End.Z, 9);
            Assert.Equal(beam.Name, member.Name);
            Assert.Equal(XJustification.Left, member.XJustification);
            Assert.Equal(YJustification.Top, member.YJustification);
            // The default converter does not resolve a member type, so MemberType stays null.
            Assert.Null(member.MemberType);
        }

        [Fact]
        public void MemberConverter_PartConverters_ReplaceTheDefaults_AndNonFramingGivesNullWithAWarning()
        {
            var beam = Place(new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0));
            var type = RevitModel.StudType();
            var converter = MemberConverter.Default();
            converter.MemberTypeConverter = new MemberTypeConverter(type);
            // The assertion below expects a spec of 1 to come back as XJustification.Right.
            converter.XJustificationConverter = new ExplicitValue<JustificationSpec>(new JustificationSpec(1));
            var context = Context();

            var member = converter.Convert(beam, context);
            // A Level is not framing, so this gives null. Converting the beam logs nothing, so the
            // single warning comes from this call.
            var none = converter.Convert(RevitModel.First<Level>(doc), context);

            Assert.Same(type, member.MemberType);
            Assert.Equal(XJustification.Right, member.XJustification);
            Assert.Null(none);
            Assert.Equal(LogSeverity.Warning, Assert.Single(context.Logger.Entries).Severity);
        }

        [Fact]
        public void GeometricNormalConverter_MapsTheFamilyNormalThroughLineFacingAndUp()
        {
            var beam = Place(new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0));

            // The family normals (0,1,0) and (0,0,1) map onto the instance's facing and up
            // directions. For a beam along +X placed with normal (0,1,0), these come out with Y =
            // 1 and Z = 1.
            var facing = new GeometricNormalConverter(new S.Vector3d(0, 1, 0)).Convert(beam, Context());
            var up = new GeometricNormalConverter(new S.Vector3d(0, 0, 1)).Convert(beam, Context());

            Assert.Equal(1, facing.Y, 9);
            Assert.Equal(1, up.Z, 9);
        }

        [Fact]
        public void ParameterStringConverter_ReadsTheNamedStringParameter_OrWarns()
        {
            var beam = Place(new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0));
            var context = Context();

            // "S1" is the structure name set by RevitModel.Structure, which placement writes to
            // SF_Structure_Name.
            Assert.Equal("S1", new ParameterStringConverter("SF_Structure_Name").Convert(beam, context));
            // A parameter the instance lacks gives null and logs one entry that names it.
            Assert.Null(new ParameterStringConverter("SF_Priority").Convert(beam, context));
            Assert.Contains("SF_Priority", Assert.Single(context.Logger.Entries).Message);
        }

        [Fact]
        public void CompositeConverter_GivesTheFirstNonNullResult_AndLogsTheFailures()
        {
            var beam = Place(new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0));
            var context = Context();

            // Both parts return string, so the factory builds a CompositeConverter<string>. The
            // "Missing" part fails and logs one entry, and the second part supplies "S1".
            var composite = CompositeConverterFactory.Create(new IConverter[] { new ParameterStringConverter("Missing"), new ParameterStringConverter("SF_Structure_Name") });

            Assert.IsType<CompositeConverter<string>>(composite);
            Assert.Equal("S1", composite.Convert(beam, context));
            Assert.Single(context.Logger.Entries);
        }

        [Fact]
        public void ConditionalConverter_WithAFilterCondition_ConvertsOnlyElementsThatPass()
        {
            var beam = Place(new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0));
            // The beam is a FamilyInstance, so the Wall class filter rejects it and the wrapped
            // converter gives null.
            var onlyWalls = new ConditionalConverter<string>(new ParameterStringConverter("SF_Structure_Name"), new FilterCondition(new ElementClassFilter(typeof(Wall))));
            var onlyFraming = new ConditionalConverter<string>(new ParameterStringConverter("SF_Structure_Name"), new FilterCondition(new ElementClassFilter(typeof(FamilyInstance))));

            Assert.Null(onlyWalls.Convert(beam, Context()));
            Assert.Equal("S1", onlyFraming.Convert(beam, Context()));
        }

        [Fact]
        public void FrameConverter_TakesTheFramingWithinTheHostsLayers_UnlessAConditionIsGiven()
        {
            // The wall runs 10 long and 9 high along +X, with a single 0.5 layer.
            var wall = RevitModel.WallWithLayers(doc, 10, 9, 0.5);
            // The vertical stud at x = 2 and the horizontal one at z = 4.5 lie inside the wall's
            // layer. The one at y = 20 lies outside it, so the default rule counts 2 and the
            // FamilyInstance condition counts 3.
            Place(new S.Point3d(2, 0, 0), new S.Point3d(2, 0, 9));
            Place(new S.Point3d(0, 0, 4.5), new S.Point3d(10, 0, 4.5));
            Place(new S.Point3d(0, 20, 0), new S.Point3d(10, 20, 0));

            // A null condition leaves the default rule: only framing within the host's layers.
            var frame = new FrameConverter(MemberConverter.Default(), null).Convert(wall, Context());
            var all = new FrameConverter(MemberConverter.Default(), new FilterCondition(new ElementClassFilter(typeof(FamilyInstance))))
            { NameConverter = new ExplicitValue<string>("All") }.Convert(wall, Context());

            Assert.Equal(2, frame.Members.Count);
            // With no NameConverter set, the frame takes the wall's name.
            Assert.Equal(wall.Name, frame.Name);
            Assert.Equal(3, all.Members.Count);
            Assert.Equal("All", all.Name);
        }

        [Fact]
        public void FrameConverter_WithoutFraming_GivesNullAndAWarning()
        {
            var wall = RevitModel.WallWithLayers(doc, 10, 9, 0.5);
            var context = Context();

            // No framing has been placed, so the result is null with one warning.
            Assert.Null(new FrameConverter(MemberConverter.Default(), null).Convert(wall, context));
            Assert.Equal(LogSeverity.Warning, Assert.Single(context.Logger.Entries).Severity);
        }

        [Fact]
        public void ConverterGoo_TurnsAPlainValueIntoAConstantConverter()
        {
            var goo = new GH_Converter();

            // CastFrom wraps the double as a converter that returns 5.0 for any element, here a
            // Level.
            Assert.True(goo.CastFrom(5.0));
            Assert.Equal(5.0, goo.Value.Convert(RevitModel.First<Level>(doc), Context()));
        }

        [Fact]
        public void ConvertElement_RunsTheConverterOnTheElement_AndReportsItsLog()
        {
            // The active document is set before the solve, so the component has a document to work
            // with.
            RhinoInside.Revit.Revit.ActiveDBDocument = doc;
            var beam = Place(new S.Point3d(0, 0, 0), new S.Point3d(10, 0, 0));
            var gh = new GH_Document();
            var component = new ConvertElement_Component();
            gh.AddObject(component, false);
            RevitModel.Set(gh, component, "Element", new GH_Element(beam));
            // "M1" is the first member's name from RevitModel.Structure, stored in SF_Name. The
            // "Missing" part fails first and logs one entry.
            RevitModel.Set(gh, component, "Converter", new GH_Converter(CompositeConverterFactory.Create(new IConverter[] { new ParameterStringConverter("Missing"), new ParameterStringConverter("SF_Name") })));

            // Solves the whole Grasshopper document synchronously, running the component on the
            // wired inputs.
            gh.NewSolution(false);

            Assert.Equal("M1", RevitModel.Output(component, "Result").Single().ScriptVariable());
            // The failed "Missing" lookup also appears as a component warning.
            Assert.Contains(component.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("Missing"));
            // The log is a list output: its one entry arrives, with no failed-conversion error.
            Assert.Contains("Missing", Assert.IsType<GH_LogEntry>(Assert.Single(RevitModel.Output(component, "Log"))).Value.Message);
            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }
    }
}
