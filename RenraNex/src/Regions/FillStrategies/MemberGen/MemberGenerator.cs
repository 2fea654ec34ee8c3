/*
 * Base class for generators that each turn one seed into one framing member of a region.
 * Subclasses supply only the 2D axis in plane coordinates through CreateAxis. CreateMember lifts
 * that axis into 3D on the region plane and attaches the stored normal, member type id and
 * priority.
 */
using System;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;
using RenraNex.Members;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Intersect.Rays;

namespace RenraNex.Regions.FillStrategies.MemberGen
{
    [Serializable]
    [JsonConverter(typeof(InterfaceJsonConverter<MemberGenerator>))]
    public abstract class MemberGenerator : IScalable
    {
        
        public Triple Normal { get; set; }
        public Guid MemberTypeId { get; set; }
        public int Priority { get; set; }

        protected MemberGenerator(Triple normal, Guid memberTypeId, int priority)
        {
            Normal = normal;
            this.MemberTypeId = memberTypeId;
            this.Priority = priority;
        }


        internal Member CreateMember(Region region, Dcel<Point2d, Line2d> dcel)
        {

            var axisLine = this.CreateAxis(region, dcel);
            // When a subclass cannot form an axis it returns null, and the caller then gets null
            // instead of a member.
            if (axisLine == null)
                return null;

            return new Member(axisLine.To3d(region.Plane), "")
            {
                Normal = this.Normal,
                MemberTypeId = this.MemberTypeId,
                Priority = this.Priority
            };

        }
        internal abstract Line2d CreateAxis(Region region, Dcel<Point2d, Line2d> dcel);

        public abstract void Scale(double factor);
    }
}
