/*
 * Base for packs that fill a face with members. Execute marks the face with a Pack flag and the
 * pack name and inhibits it in the region; subclasses place their members and then call it. The
 * protected helpers load member types into the active project and build a single member along a
 * run of colinear halfedges.
 */
using STUDIO.Core.Evaluation;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Conditions.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    [JsonConverter(typeof(InterfaceJsonConverter<Pack>))]
    public abstract class Pack : IPack, IScalable
    {
        public string Name { get; set; } = "Pack";

        public double Height {  get; set; }

        public virtual void Execute(PackFace packFace, Region region)
        {
            // The keys come out as "Pack" and "PackName".
            packFace.Face.Attributes.Add(nameof(Pack), "true");
            packFace.Face.Attributes.Add(nameof(Pack) + nameof(Name), Name);
            region.InhibitComponent(packFace.Face);
        }

        protected void AddMemberTypeToActiveProject(Guid id)
        {
            // An empty id stands for no member type and is ignored. An id not yet in the project
            // is fetched from the type library, and an id the library lacks throws.
            if (id == Guid.Empty)
                return;
            var project = RenraNexProject.ActiveProject;
            if (!project.MemberTypes.Contains(id))
            {
                var memberType = TypeLibrary.Instance.MemberTypes.Get(id);
                if (memberType == null)
                    throw new Exception("Could not load member type contained in recipe");
                project.AddAsset(memberType);
            }
        }

        protected void CreateMemberOnSide(Region region, IHalfEdge<Point2d, Line2d> halfedge, MemberBuilder builder, ConnectionInhibitor inhibitor)
        {
            var halfEdges = GetContinuousColinearHalfedges(halfedge);
            // Only the first line of the union is used, so the member spans the whole run when its
            // halfedges meet end to end.
            var line = Line2d.CreateBooleanUnion(halfEdges.Select(e => e.ToLine2d())).First();
            var member = RegionHelpers.BuildMemberOnLine2d(builder, line, region.Plane);

            foreach (var h in halfEdges)
            {
                region.AddMemberOnHalfedge(h, member);
            }

            if (inhibitor != null)
            {
                region.AddConnectionInhibitor(member, inhibitor);
            }
        }

        /// <summary>
        /// Walks forward through Next, then backward through Prev, as long as each neighbour stays
        /// parallel. The start edge appears once, and forward edges come before backward ones, so
        /// callers merge the list by boolean union rather than relying on its order.
        /// </summary>
        protected static List<IHalfEdge<Point2d, Line2d>> GetContinuousColinearHalfedges(IHalfEdge<Point2d, Line2d> start)
        {
            var current = start;
            var halfedges = new List<IHalfEdge<Point2d, Line2d>> { current };
            while (current.ToVector().IsParallelTo(current.Next.ToVector()))
            {
                current = current.Next;
                halfedges.Add(current);
            }
            current = start;
            while (current.ToVector().IsParallelTo(current.Prev.ToVector()))
            {
                current = current.Prev;
                halfedges.Add(current);
            }
            return halfedges;
        }

        public virtual void Scale(double factor)
        {
            Height *= factor;
        }
    }
}
