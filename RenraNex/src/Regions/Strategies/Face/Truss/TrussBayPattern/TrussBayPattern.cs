/*
 * Base for patterns that turn a subdivision's faces into truss bays. Subclasses call
 * GetOrderedFaces to get the faces that have an outer component and are at least MinimumBayWidth
 * wide, sorted by the smallest X of their outer-ring vertices. CreateBays then assigns bay
 * strategies to those faces.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern
{
    [System.Serializable]
    [JsonConverter(typeof(DiscriminatedConverter<TrussBayPattern>))]
    public abstract class TrussBayPattern : IScalable
    {
        #region Properties
        public double MinimumBayWidth { get; set; }
        #endregion

        public TrussBayPattern(double minimumBayWidth)
        {
            MinimumBayWidth = minimumBayWidth;
        }

        public abstract List<TrussBay> CreateBays(PSub dcel);

        protected List<Face2d> GetOrderedFaces(PSub dcel)
        {
            return dcel.Faces
                .Where(f => f.OuterComponent != null)
                .Where(f => GetFaceWidth(f) >= MinimumBayWidth)
                .OrderBy(f => f.OuterRing.Select(he => he.Origin.Location).OrderBy(pt => pt.X).First().X)
                .ToList();
        }

        protected double GetFaceWidth(Face2d face)
        {
            // Width is taken from the spread of the outer ring's vertex X values only, so vertical
            // extent plays no part.
            Domain domain = new Domain(face.OuterRing.Select(he => he.Origin.Location.X));
            return domain.Size;
        }

        public virtual void Scale(double factor)
        {
            // This keeps the width threshold in step with geometry scaled by the same factor.
            MinimumBayWidth *= factor;
        }
    }
}
