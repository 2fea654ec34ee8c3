using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Drawings.Connections
{
    /// <summary>
    /// Generator that draw a simple rectangle between the top and bottom most members on a connection.
    /// </summary>
    public class ConnectionRectangle : DrawingGenerator<Connection>
    {
        /// <summary>
        /// If this number is larger than 0, increase the rectangles sized by this much
        /// </summary>
        public double Inflation { get; set; }

        public ConnectionRectangle(double inflation)
        {
            Inflation = inflation;
        }

        public override IEnumerable<IDrawingElement> Generate(Connection item, ViewSettings view)
        {
            // Hard-coding to make drawings job easier. We'll take the member with the largest priority for now.
            var lastMember = item.Members.OrderBy(x => x.Priority).Last();
            // The direction of the highest-priority member orients the box. Ties in priority
            // resolve to whichever comes last in a stable sort.
            var dir = item.GetLocalMemberDirection(lastMember.Id);
            
            // The same inflation is applied along both axes of the box.
            var rect = Rectangle2d.CreateBoundingRectangle([item], view.Plane, dir).Inflate(Inflation, Inflation);
            var style = new ElementStyle
            {
                StrokeColor = Color.Red,
            };
            return [new DrawingElement([rect], style, new AttributeCollection())];
        }
    }
}
