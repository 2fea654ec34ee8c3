using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Revit.Geometry;
using STUDIO.Revit.Transactions;
using Plane = STUDIO.Core.Geometry.Plane;
using Point2d = STUDIO.Core.Geometry.Point2d;
using Point3d = STUDIO.Core.Geometry.Point3d;
using Polygon = STUDIO.Core.Geometry.Polygon;
using Vector3d = STUDIO.Core.Geometry.Vector3d;

namespace STUDIO.Revit.ElementUtilities.StructureExtraction
{
    /// <summary>
    /// Reads the framing layers of a wall, floor or ceiling: one <see cref="FramingSetup"/> per structural layer
    /// of its type (see <see cref="CompoundStructureExtensions.GetStructuralLayers"/>), in layer order.
    /// A wall gives its elevation outline (length × unconnected height, location line taken as the wall centre
    /// line) in a vertical plane with X along the wall and Y up, so the normal points to the interior side.
    /// A floor or ceiling gives its sketched boundary (first loop outer, the others openings) in a horizontal plane
    /// whose X/Y are world X/Y. Layers are counted from the exterior side (walls) or from the top (floors, ceilings).
    /// The document is only read, so the action can be run with Peek.
    /// </summary>
    public class ExtractElementStructure : RevitAction<List<FramingSetup>>
    {
        private readonly Element _element;

        public ExtractElementStructure(Element element)
        {
            _element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public override string Name => "Extract Element Structure";

        public override List<FramingSetup> Execute(IActionContext context)
        {
            var doc = context.Document;
            switch (_element)
            {
                case Wall wall:
                    return FromWall(doc, wall);
                case Floor floor:
                    return FromSlab(doc, floor, BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
                case Ceiling ceiling:
                    return FromSlab(doc, ceiling, BuiltInParameter.CEILING_HEIGHTABOVELEVEL_PARAM);
                default:
                    throw new NotSupportedException($"Element {_element.Id} is a {_element.GetType().Name}; only walls, floors and ceilings have framing layers.");
            }
        }

        private static List<FramingSetup> FromWall(Document doc, Wall wall)
        {
            var structure = Structure(doc, wall);
            if (!(wall.Location is LocationCurve location) || !(location.Curve is Line line))
                throw new NotSupportedException($"Wall {wall.Id} is not straight.");

            XYZ start = line.GetEndPoint(0);
            XYZ direction = line.Direction;
            XYZ exterior = wall.Orientation;
            double baseZ = LevelElevation(doc, wall) + Value(wall, BuiltInParameter.WALL_BASE_OFFSET);
            double height = Value(wall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            double length = line.Length;
            var outline = new List<Point2d> { new Point2d(0, 0), new Point2d(length, 0), new Point2d(length, height), new Point2d(0, height) };

            var layers = structure.GetLayers();
            double halfWidth = structure.GetWidth() / 2;
            var setups = new List<FramingSetup>();
            foreach (var (index, layer) in structure.GetStructuralLayers())
            {
                double towardsExterior = halfWidth - DepthToLayerMiddle(layers, index);
                XYZ origin = new XYZ(start.X, start.Y, baseZ) + exterior * towardsExterior;
                var plane = new Plane(ToPoint(origin), ToVector(direction), new Vector3d(0, 0, 1));
                setups.Add(new FramingSetup(PSub.FromPolygons(new Polygon(outline), new List<Polygon>()), plane, layer.Width, index));
            }
            return setups;
        }

        private static List<FramingSetup> FromSlab(Document doc, CeilingAndFloor host, BuiltInParameter offsetParameter)
        {
            var structure = Structure(doc, host);
            var sketch = doc.GetElement(host.SketchId) as Sketch
                ?? throw new InvalidOperationException($"Element {host.Id} has no boundary sketch.");
            var loops = sketch.Profile.Select(loop => new Polygon(loop.Select(c => new Point2d(c.GetEndPoint(0).X, c.GetEndPoint(0).Y)).ToList())).ToList();

            // A floor's offset places its top; a ceiling's places its underside, so its top is one structure
            // width higher. Layers go down from the top.
            double reference = LevelElevation(doc, host) + Value(host, offsetParameter);
            double top = host is Ceiling ? reference + structure.GetWidth() : reference;
            var layers = structure.GetLayers();
            var setups = new List<FramingSetup>();
            foreach (var (index, layer) in structure.GetStructuralLayers())
            {
                var plane = new Plane(new Point3d(0, 0, top - DepthToLayerMiddle(layers, index)), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
                setups.Add(new FramingSetup(PSub.FromPolygons(loops[0], loops.Skip(1).ToList()), plane, layer.Width, index));
            }
            return setups;
        }

        private static CompoundStructure Structure(Document doc, Element host) =>
            (doc.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure()
            ?? throw new InvalidOperationException($"Element {host.Id} has a type without layers.");

        /// <summary>Distance from the first layer's outer face to the middle of layer <paramref name="index"/>.</summary>
        private static double DepthToLayerMiddle(IList<CompoundStructureLayer> layers, int index) =>
            layers.Take(index).Sum(l => l.Width) + layers[index].Width / 2;

        private static double LevelElevation(Document doc, Element element) => (doc.GetElement(element.LevelId) as Level)?.Elevation ?? 0;

        private static double Value(Element element, BuiltInParameter parameter) => element.get_Parameter(parameter)?.AsDouble() ?? 0;

        private static Point3d ToPoint(XYZ p) => new Point3d(p.X, p.Y, p.Z);
        private static Vector3d ToVector(XYZ v) => new Vector3d(v.X, v.Y, v.Z);
    }
}
