using RenraNex.Projects;
using RenraNex.Regions.Pipeline;
using RenraNex.Serialization;
using RenraNex.Members;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Drawing;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.DataStructures.Maps;
using System.Linq;
using System.Text.Json.Serialization;
using System.Drawing.Design;

namespace RenraNex.Regions
{
    /// <summary>
    /// A <see cref="Region"/> is a structure which issues a recommendation
    /// of various kinds of <see cref="Members.Member"/> elements to be placed
    /// inside of a bounded <see cref="PSub"/>
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(StructureConverter))]
    public class Region : Structure, IBoundable2d
    {
        /// <summary> The asset id of the blueprint which defines this region</summary>
        [JsonConverter(typeof(AssetConverter<Recipe>))]
        public Asset<Recipe> Recipe { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Subdivision.PSub"/> which defines this regions
        /// shape. 
        /// </summary>
        public PSub OriginalExtents { get; set; }

        /// <summary>
        /// Gets or sets the plane this structure lies on
        /// </summary>
        public Plane Plane { get; set; }

        /// <summary>
        /// Gets or sets the working <see cref="PSub"/> of this region
        /// </summary>
        public PSub Extents { get; set; }

        /// <summary>
        /// A mapping from local halfedge ID to generated member IDs
        /// </summary>
        public Map<Guid, Guid> HalfedgeToMemberMap { get; internal set; } = new Map<Guid, Guid>();

        /// <summary>
        /// A mapping from local face ID to generated member IDs
        /// </summary>
        public Map<Guid, Guid> FaceToMemberMap { get; internal set; } = new Map<Guid, Guid>();

        /// <summary> Constructor </summary>
        public Region(Asset<Recipe> recipe, PSub extents, Plane plane)
        {
            Recipe = recipe;
            // Both copies are duplicated from the input so later edits to Extents never alter
            // OriginalExtents or the caller's subdivision.
            Extents = extents.Duplicate();
            OriginalExtents = extents.Duplicate();
            Plane = plane;
            Id = Guid.NewGuid();
            Color = global::STUDIO.Core.Visualization.ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary> Constructor </summary>
        public Region(Asset<Recipe> recipe, Polygon boundary, IEnumerable<Polygon> openings, Plane plane)
        {
            Recipe = recipe;
            OriginalExtents = PSub.FromPolygons(boundary, openings);
            // Extents starts as an independent copy of OriginalExtents, keeping the original shape
            // available for Duplicate and bounding-rectangle queries.
            Extents = OriginalExtents.Duplicate();
            Plane = plane;
            Id = Guid.NewGuid();
            Color = global::STUDIO.Core.Visualization.ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary> Constructor </summary>
        public Region(Asset<Recipe> recipe, Polyline boundary, IEnumerable<Polyline> openings)
        {
            // The plane is derived from the boundary itself, so all openings are expressed in the
            // boundary's local coordinates.
            Convert3dTo2d(boundary, openings, out Polygon boundaryPolygon, out List<Polygon> openingPolygons, out Plane p);

            Recipe = recipe;
            OriginalExtents = PSub.FromPolygons(boundaryPolygon, openingPolygons);
            Extents = OriginalExtents.Duplicate();
            Plane = p;
            Id = Guid.NewGuid();
            Color = global::STUDIO.Core.Visualization.ColorGenerator.GlobalGenerator.Next();
        }

        /// <summary>
        /// Converts three dimensional <see cref="Polyline"/> geometry into
        /// polygons and a base plane. 
        /// </summary>
        public static void Convert3dTo2d(Polyline boundary, IEnumerable<Polyline> openings, out Polygon boundaryPolygon, out List<Polygon> openingPolygons, out Plane plane)
        {
            if (boundary == null)
                throw new ArgumentException("Boundary was null", nameof(boundary));

            // Only the boundary is checked for planarity; openings are projected onto its plane,
            // dropping any out-of-plane component.
            if (!boundary.IsPlanar || !boundary.IsClosed)
                throw new ArgumentException("Boundary must be a closed, planar polyline", nameof(boundary));

            // set up plane
            var regionPlane = boundary.GetPlane().AlignToWorld();

            // A null openings argument is treated as no openings.
            if (openings == null)
                openings = new List<Polyline>();

            openingPolygons = new List<Polygon>();
            foreach (var op in openings)
            {
                if (!op.IsClosed)
                {
                    throw new ArgumentException("Openings must be closed polylines", nameof(openings));
                }
                // Each point is taken into plane-relative coordinates and its Z is discarded,
                // leaving the in-plane X and Y.
                var openingPts = op.Points.Select(p => regionPlane.GetRelativeCoordinatesOf(p)).Select(p => new Point2d(p.X, p.Y));
                var openingPolygon = new Polygon(openingPts);
                openingPolygons.Add(openingPolygon);
            }

            var basePts = boundary.Points.Select(p => regionPlane.GetRelativeCoordinatesOf(p)).Select(p => new Point2d(p.X, p.Y));
            boundaryPolygon = new Polygon(basePts);
            plane = regionPlane;
        }


        /// <summary> Gets a duplicate of this item </summary>
        public Region Duplicate()
        {
            // Built from OriginalExtents, so the copy starts from the unworked shape; generated
            // members and the edge and face maps are not carried over.
            var region = new Region(Recipe, OriginalExtents.Duplicate(), Plane.Duplicate());
            region.Id = Id;
            region.Name = Name;
            region.Color = Color;

            return region;
        }

        /// <summary>
        /// Gets the bounding rectangle of this
        /// item in an X direction.
        /// </summary>
        public Rectangle2d GetBoundingRectangle(Vector2d xDirection)
        {
            // Uses the original shape rather than the working Extents, so the result does not
            // change as the recipe modifies Extents.
            return OriginalExtents.GetBoundingRectangle(xDirection);
        }

        /// <summary> Gets all members defined on a given face </summary>
        public List<Member> GetMembersOnFace(Face2d face)
        {
            // A face with no recorded members yields an empty list instead of throwing.
            if (!FaceToMemberMap.ContainsFromKey(face.Id)) return new List<Member>();
            // Every mapped id is looked up in Members, so a mapped id missing there fails at this
            // point.
            return FaceToMemberMap.GetForward(face.Id).Select(id => Members[id]).ToList();
        }

        /// <summary> Gets all members defined on a given edge </summary>
        public List<Member> GetMembersOnEdge(HalfEdge2d edge)
        {
            if (!HalfedgeToMemberMap.ContainsFromKey(edge.Id)) return new List<Member>();
            return HalfedgeToMemberMap.GetForward(edge.Id).Select(id => Members[id]).ToList();
        }

        /// <summary>
        /// Triggers the stored forward strategies on this <see cref="Region"/>
        /// to produce <see cref="Member"/> elements inside of this structure
        /// </summary>
        public void Generate()
        {
            var rb = new RegionBuilder(this, ConnectionTypes, MemberTypes);
            // Recipe.Value resolves the asset when generation runs, so the recipe in use is
            // whatever the asset holds at that moment.
            rb.Execute(Recipe.Value);
        }

        public override string ToString()
        {
            return $"Region: {Name}";
        }
    }
}
