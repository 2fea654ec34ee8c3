// Stand-in for the Revit API (Revit is not available here): walls on straight location lines and their joins, sketched floors and ceilings, compound structures.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum JoinType { Abut = 0, Miter = 1, SquareOff = 2 }

    public enum MaterialFunctionAssignment { None = 0, Structure = 1, Substrate = 2, Insulation = 3, Finish1 = 4 }

    /// <summary>
    /// A curve-driven location (walls, beams). Each end (0 = start, 1 = end) keeps the elements joined there,
    /// in order (the element itself among them), and a join type.
    /// </summary>
    public class LocationCurve : Location
    {
        private readonly List<Element>[] _joined = { new List<Element>(), new List<Element>() };
        private readonly JoinType[] _joinTypes = { JoinType.Abut, JoinType.Abut };

        internal LocationCurve(Curve curve) { Curve = curve; }

        public Curve Curve { get; }

        public ElementArray get_ElementsAtJoin(int end)
        {
            var array = new ElementArray();
            foreach (var e in _joined[CheckEnd(end)]) array.Append(e);
            return array;
        }

        /// <summary>Reorders the elements joined at an end; the array must hold exactly the elements joined there.</summary>
        public void set_ElementsAtJoin(int end, ElementArray elements)
        {
            var current = _joined[CheckEnd(end)];
            var next = elements.ToList();
            if (next.Count != current.Count || next.Except(current).Any())
                throw new ArgumentException("The elements must be the ones already joined at this end; only their order can change.");
            Owner.Document.Modify(() => _joined[end] = current);
            _joined[end] = next;
        }

        public JoinType get_JoinType(int end) => _joinTypes[CheckEnd(end)];

        public void set_JoinType(int end, JoinType type)
        {
            var old = _joinTypes[CheckEnd(end)];
            Owner.Document.Modify(() => _joinTypes[end] = old);
            _joinTypes[end] = type;
        }

        /// <summary>As in Revit, an end that has joins also lists its own element (here first).</summary>
        internal void AddJoin(int end, Element element)
        {
            var old = _joined[end];
            Owner.Document.Modify(() => _joined[end] = old);
            var list = old.Count == 0 ? new List<Element> { Owner } : new List<Element>(old);
            list.Add(element);
            _joined[end] = list;
        }

        private static int CheckEnd(int end) =>
            end == 0 || end == 1 ? end : throw new ArgumentOutOfRangeException(nameof(end), "End must be 0 or 1.");
    }

    public class HostObject : Element { }

    public class Wall : HostObject
    {
        /// <summary>Wall ends closer than this (feet) to another wall's line join it.</summary>
        private const double JoinTolerance = 1e-3;

        public bool Flipped { get; private set; }

        /// <summary>The exterior side: left of the location line seen from above (Z × direction), reversed when flipped.</summary>
        public XYZ Orientation
        {
            get
            {
                var c = ((LocationCurve)Location).Curve;
                var o = XYZ.BasisZ.CrossProduct(c.GetEndPoint(1) - c.GetEndPoint(0)).Normalize();
                return Flipped ? -o : o;
            }
        }

        /// <summary>
        /// A wall on a straight centre line. Its ends join the walls whose lines pass through them, and the ends
        /// of other walls that lie on its line join it.
        /// </summary>
        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            if (!(document.GetElement(wallTypeId) is WallType)) throw new ArgumentException("wallTypeId is not a wall type.");
            if (!(document.GetElement(levelId) is Level)) throw new ArgumentException("levelId is not a level.");
            if (!(curve is Line)) throw new ArgumentException("Only straight walls are supported.");
            var wall = new Wall { TypeId = wallTypeId, LevelId = levelId, Flipped = flip, NameValue = document.GetElement(wallTypeId).Name };
            wall.Location = new LocationCurve(curve);
            wall.AddParameter("Unconnected Height", StorageType.Double, BuiltInParameter.WALL_USER_HEIGHT_PARAM).Init(height);
            wall.AddParameter("Base Offset", StorageType.Double, BuiltInParameter.WALL_BASE_OFFSET).Init(offset);
            var others = document.Elements.OfType<Wall>().ToList();
            document.AddElement(wall);
            var here = (LocationCurve)wall.Location;
            foreach (var other in others)
            {
                var there = (LocationCurve)other.Location;
                for (int end = 0; end < 2; end++)
                {
                    if (there.Curve.Distance(curve.GetEndPoint(end)) <= JoinTolerance) here.AddJoin(end, other);
                    if (curve.Distance(there.Curve.GetEndPoint(end)) <= JoinTolerance) there.AddJoin(end, wall);
                }
            }
            return wall;
        }
    }

    /// <summary>Floors and ceilings: a level, a height offset and a sketched boundary (first loop outer, others openings).</summary>
    public class CeilingAndFloor : HostObject
    {
        public ElementId SketchId { get; private set; }

        internal static T Create<T>(Document document, IList<CurveLoop> profile, ElementId typeId, ElementId levelId, string offsetName, BuiltInParameter offsetParameter)
            where T : CeilingAndFloor, new()
        {
            var type = document.GetElement(typeId) as HostObjAttributes;
            if (!(document.GetElement(levelId) is Level)) throw new ArgumentException("levelId is not a level.");
            if (profile == null || profile.Count == 0) throw new ArgumentException("The profile needs at least one curve loop.");
            var sketch = new Sketch();
            foreach (var loop in profile)
            {
                var array = new CurveArray();
                foreach (var c in loop) array.Append(c);
                sketch.Profile.Append(array);
            }
            document.AddElement(sketch);
            var host = new T { TypeId = typeId, LevelId = levelId, NameValue = type?.Name ?? "", SketchId = sketch.Id };
            host.AddParameter(offsetName, StorageType.Double, offsetParameter).Init(0.0);
            document.AddElement(host);
            return host;
        }
    }

    public class Floor : CeilingAndFloor
    {
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId)
        {
            if (!(document.GetElement(floorTypeId) is FloorType)) throw new ArgumentException("floorTypeId is not a floor type.");
            return Create<Floor>(document, profile, floorTypeId, levelId, "Height Offset From Level", BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
        }
    }

    public class Ceiling : CeilingAndFloor
    {
    }

    /// <summary>The boundary sketch of a floor or ceiling.</summary>
    public class Sketch : Element
    {
        public CurveArrArray Profile { get; } = new CurveArrArray();
    }

    public class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> _items = new List<Curve>();
        public void Append(Curve curve) => _items.Add(curve);
        public IEnumerator<Curve> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveArrArray : IEnumerable<CurveArray>
    {
        private readonly List<CurveArray> _items = new List<CurveArray>();
        public void Append(CurveArray array) => _items.Add(array);
        public IEnumerator<CurveArray> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A type with a layer stack (wall, floor, roof and ceiling types).</summary>
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _structure;

        internal HostObjAttributes() { }
        internal HostObjAttributes(CompoundStructure structure) { _structure = structure; }

        public CompoundStructure GetCompoundStructure() => _structure?.Copy();

        public void SetCompoundStructure(CompoundStructure structure)
        {
            var old = _structure;
            Document.Modify(() => _structure = old);
            _structure = structure.Copy();
        }

        internal override void CopyTo(ElementType copy) => ((HostObjAttributes)copy)._structure = _structure?.Copy();
    }

    public class WallType : HostObjAttributes
    {
        internal WallType() { }
        internal WallType(CompoundStructure structure) : base(structure) { }
    }

    public class FloorType : HostObjAttributes
    {
        internal FloorType() { }
        internal FloorType(CompoundStructure structure) : base(structure) { }
    }

    public class CeilingType : HostObjAttributes
    {
        internal CeilingType() { }
        internal CeilingType(CompoundStructure structure) : base(structure) { }
    }

    /// <summary>Layers listed from the exterior side (walls) or the top (floors, ceilings) inwards.</summary>
    public class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers = new List<CompoundStructureLayer>();

        /// <summary>The layer named as structural, or -1 when none is named.</summary>
        public int StructuralMaterialIndex { get; set; } = -1;

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers)
        {
            var cs = new CompoundStructure();
            cs.SetLayers(layers);
            return cs;
        }

        public IList<CompoundStructureLayer> GetLayers() => _layers.Select(l => l.Copy()).ToList();
        public void SetLayers(IList<CompoundStructureLayer> layers) => _layers = layers.Select(l => l.Copy()).ToList();
        public double GetWidth() => _layers.Sum(l => l.Width);

        internal CompoundStructure Copy() => new CompoundStructure { _layers = _layers.Select(l => l.Copy()).ToList(), StructuralMaterialIndex = StructuralMaterialIndex };
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer() { }
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width; Function = function; MaterialId = materialId;
        }

        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;

        internal CompoundStructureLayer Copy() => new CompoundStructureLayer(Width, Function, MaterialId);
    }
}
