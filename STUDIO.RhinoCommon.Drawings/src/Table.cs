/*
 * Lays out CSV header and data rows as a grid of text cells with cell rectangles and a title, then
 * queues them for baking. Generate runs the steps in order: CreateAttributes copies the base
 * attributes, and MakeTable builds the grid in WorldXY and moves curves and text onto
 * DrawingPlane. The results are then registered with their attributes. BakeLayers points the grid
 * attributes at a Grid sublayer, and the text and title attributes at a Text sublayer, both under
 * a layer for this table.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Export;
using STUDIO.RhinoCommon.Styles;

namespace STUDIO.RhinoCommon.Drawings
{
    public class Table : DrawingBase
    {
        public string Name { get; set; }
        /// <summary>
        /// Serves both as the grid's cell padding and as the gap between the table's top edge and
        /// the title.
        /// </summary>
        public double Padding { get; set; } = 0.025;
        public CSVRow Header { get; set; }
        public List<CSVRow> Data { get; set; }
        public bool StandardizeColumns { get; set; } = true;
        public bool StandardizeRows { get; set; } = true;
        public ObjectAttributes GridAttributes { get; private set; } = new ObjectAttributes();
        public ObjectAttributes TextAttributes { get; private set; } = new ObjectAttributes();
        public ObjectAttributes TitleAttributes { get; private set; } = new ObjectAttributes();
        public List<Curve> Rectangles { get; private set; } = new List<Curve>();
        public List<TextEntity> TextEntities { get; private set; } = new List<TextEntity>();
        public List<TextEntity> Titles { get; private set; } = new List<TextEntity>();
        public List<TextEntity> HeaderTextEntities { get; private set; } = new List<TextEntity>();

        DimensionStyle HeaderStyle { get; set; } = STUDIO_DimensionStyles.Text_SmallMedium_Center;
        DimensionStyle TextStyle { get; set; } = STUDIO_DimensionStyles.Text_Small_Center;
        DimensionStyle TitleStyle { get; set; } = STUDIO_DimensionStyles.TableTitle;

        public Table(CSVRow header, IEnumerable<CSVRow> rows, string name = "Table")
        {
            Name = name;
            Header = header;
            Data = [.. rows];
        }

        public override DrawingBase Duplicate()
        {
            // The constructor copies Data into a new list, and the geometry lists are duplicated
            // element by element. Attribute objects, dimension styles and CSV rows are shared with
            // the original.
            return new Table(Header, Data, Name)
            {
                Padding = Padding,
                StandardizeColumns = StandardizeColumns,
                StandardizeRows = StandardizeRows,
                GridAttributes = GridAttributes,
                TextAttributes = TextAttributes,
                TitleAttributes = TitleAttributes,
                Rectangles = Rectangles.Select(x => x.DuplicateCurve()).ToList(),
                TextEntities = TextEntities.Select(x => (TextEntity)x.Duplicate()).ToList(),
                Titles = Titles.Select(x => (TextEntity)x.Duplicate()).ToList(),
                HeaderTextEntities = HeaderTextEntities.Select(x => (TextEntity)x.Duplicate()).ToList(),
                HeaderStyle = HeaderStyle,
                TextStyle = TextStyle,
                TitleStyle = TitleStyle,
                BakeObjects = DuplicateBakeObjects(),
                Scale = Scale
            };
        }

        public override void Generate()
        {
            // Must run before the AddBakeObject calls, because it replaces the attribute instances
            // that are passed to them.
            CreateAttributes();
            MakeTable();
            AddBakeObject(Rectangles, GridAttributes);
            AddBakeObject(TextEntities, TextAttributes);
            AddBakeObject(Titles, TitleAttributes);
        }

        protected override void BakeLayers()
        {
            // Create or retrieve the layer
            Layer layer = STUDIO_Layers.GetLayer($"Table_{Name}", STUDIO_Layers.DrawingsLayer);

            // Create or retrieve the layer
            Layer grid_layer = STUDIO_Layers.GetLayer("Grid", layer, GridAttributes);
            // The layer indices are written into the same attribute objects passed in Generate.
            // Grid and text go to separate sublayers, and titles share the Text layer.
            GridAttributes.LayerIndex = grid_layer.Index;

            // Create or retrieve the layer
            Layer text_layer = STUDIO_Layers.GetLayer("Text", layer, TextAttributes);
            TextAttributes.LayerIndex = text_layer.Index;
            TitleAttributes.LayerIndex = text_layer.Index;

        }
        void CreateAttributes()
        {
            // Each attribute set gets its own duplicate of the base attributes, so a later layer
            // change on one does not reach the others or the base.
            TextAttributes = BaseAttributes.Duplicate();
            TextAttributes.Name = Name;
            TitleAttributes = BaseAttributes.Duplicate();
            TitleAttributes.Name = Name;
            GridAttributes = BaseAttributes.Duplicate();
            GridAttributes.Name = Name;
        }


        void MakeTable()
        {
            var grid = GetGrid();
            var rectangles = new List<Curve>();
            List<TextEntity> textEntities = new List<TextEntity>();

            foreach (var row in grid.GridRectangles)
            {
                rectangles.AddRange(row.Select(r => r.ToNurbsCurve()));
            }
            var oriented = grid.GetOrientedGeometry();
            for (int i = 0; i < oriented.Count; i++)
            {
                foreach (TextEntity t in oriented[i])
                {
                    textEntities.Add(t);
                }
            }

            var titleText = CreateTitle(grid);
            // All three lists are built in WorldXY and then moved between WorldXY and DrawingPlane
            // by one change-of-basis transform.
            Rectangles = OrientToPlane(rectangles, DrawingPlane, Plane.WorldXY).Select(g => (Curve)g).ToList();
            TextEntities = OrientToPlane(textEntities, DrawingPlane, Plane.WorldXY).Select(g => (TextEntity)g).ToList();
            Titles = OrientToPlane(new GeometryBase[] { titleText }, DrawingPlane, Plane.WorldXY).Select(g => (TextEntity)g).ToList();

        }


        TextEntity CreateTitle(Grid grid)
        {

            // Picks the grid vertex with the smallest X, breaking ties by the largest Y, which is
            // the top-left corner. For example, corners (0,0), (0,1) and (3,1) give (0,1). First
            // throws if the grid has no rectangles.
            var origin = grid.GridRectangles.SelectMany(rs => rs).SelectMany(r => r.ToPolyline())
            .OrderBy(p => p.X)
            .ThenByDescending(p => p.Y)
            .First();
            // The title sits Padding above that corner: with the default 0.025 and a corner at
            // (0,1), it starts at (0,1.025).
            var labelPlane = new Plane(origin + Vector3d.YAxis * Padding, Vector3d.XAxis, Vector3d.YAxis);
            return TextEntity.Create(Name, labelPlane, TitleStyle, false, 0.0, 0.0);
        }

        private List<GeometryBase> OrientToPlane(IEnumerable<GeometryBase> geometry, Plane to, Plane from)
        {
            var change = Transform.ChangeBasis(to, from);
            List<GeometryBase> result = new List<GeometryBase>();
            foreach (var g in geometry)
            {
                // Each text is duplicated and given the source's parent dimension style and text
                // height before the transform, so the copy keeps the style its cell was created
                // with.
                if (g is TextEntity textEntity)
                {
                    TextEntity text = (TextEntity)textEntity.Duplicate();
                    text.ParentDimensionStyle = textEntity.ParentDimensionStyle;
                    text.TextHeight = textEntity.TextHeight;
                    text.Transform(change);
                    result.Add(text);
                }
                else
                {
                    var dup = g.Duplicate();
                    dup.Transform(change);
                    result.Add(dup);
                }
            }
            return result;
        }

        private Grid GetGrid()
        {
            List<List<GeometryBase>> geom = new List<List<GeometryBase>>();

            // When a header is present it becomes the first grid row in the header style. Each
            // data row follows in the body text style.
            if (Header is not null)
            {
                var h = new List<GeometryBase>();
                foreach (var str in Header)
                {
                    TextEntity newText = TextEntity.Create(str, Plane.WorldXY, HeaderStyle, false, 0, 0);

                    h.Add(newText);
                }
                geom.Add(h);
            }

            foreach (var row in Data)
            {
                var r = new List<GeometryBase>();
                foreach (var str in row)
                {
                    TextEntity newText = TextEntity.Create(str, Plane.WorldXY, TextStyle, false, 0, 0);

                    r.Add(newText);
                }
                geom.Add(r);
            }

            // Padding and both standardize flags come from the table. Compute runs before the grid
            // is returned, so MakeTable reads from an already computed grid.
            var grid = new Grid(geom) { Padding = Padding, TopToBottom = true, StandardizeRows = StandardizeRows, StandardizeColumns = StandardizeColumns };
            grid.Compute();
            return grid;

        }
    }
}
