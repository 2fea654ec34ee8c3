/*
 * Axis-initialize modifier that shifts a member axis sideways so the member's cross-section band
 * stays clear of the zones around existing connections. All of this is measured as parameters
 * along the ray's normal. The band comes from the ray origin, the member height and the Y
 * justification. Each connection zone is the rectangle made by cutting both members' top and
 * bottom planes with the region plane. A zone counts only if its extent along the ray meets the
 * padded axis extent. The first zone that overlaps the band sets the offset, which is applied with
 * a SpanOrigin.
 */
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(AvoidConnectionClash), "RenraNex.Regions.Modifiers.AvoidConnectionClash")]
    public class AvoidConnectionClash : AxisOffseterBase, IAxisInitializeModifier
    {

        public override void Apply(InitializeAxisContext c)
        {
            var ray = c.Initializer.ToRay();
            var memberType = GetMemberType(c);
            var originDomain = GetOriginDomain(ray, memberType, c.MemberSetup);
            var overallYDomain = GetOverallYDomain(c, memberType);
            var connDomains =GetConnectionDomains(c.RegionBuilder.Region.Connections, ray,c.RegionBuilder.Region.Plane,overallYDomain,c);
            var offset = GetOffset(originDomain, connDomains);
            Offset(c, offset, new SpanOrigin());
        }


        /// <summary>
        /// Gives the extent of the would-be axes along the ray direction, widened by the member
        /// height at each end. If there are no axes, it returns a zero-length domain at 0. Example:
        /// endpoint parameters 2 and 10 with height 0.3 give 1.7 to 10.3.
        /// </summary>
        Domain GetOverallYDomain(InitializeAxisContext c, IMemberType memberType)
        {
            var initAxes = c.Initializer.InitializeAxis(c.RegionBuilder);
            if (!initAxes.Any())
                return new Domain(0, 0);

            var rayDir = c.Initializer.ToRay().Direction.Normalized();
            var ydomain = new Domain(initAxes.SelectMany(l => new[] { l.PointA, l.PointB }).Select(p => rayDir.ParameterOf(p)));
            ydomain = new Domain(ydomain.Min - memberType.Height, ydomain.Max + memberType.Height);
            return ydomain;
        }

        /// <summary>
        /// Uses the project's member type for the setup's MemberTypeId. If that lookup fails, it
        /// falls back to the builder's first member type, and First throws when that collection is
        /// empty.
        /// </summary>
        IMemberType GetMemberType(InitializeAxisContext c)
        {
            IMemberType actualMemberType = null;
            if (RenraNexProject.ActiveProject.MemberTypes.TryGet(c.MemberSetup.MemberTypeId, out IMemberType projectMemberType))
                actualMemberType = projectMemberType;

            if (actualMemberType == null)
                actualMemberType = c.RegionBuilder.MemberTypes.First();

            return actualMemberType;
        }

        /// <summary>
        /// The justification's integer value decides where the origin sits inside the band. With
        /// height 0.4, a value of 0 gives offsets 0 to 0.4, 1 gives -0.2 to 0.2, and 2 gives -0.4
        /// to 0. If the member normal points against the ray normal, both offsets are negated.
        /// </summary>
        Domain GetOriginDomain(Ray2d ray, IMemberType memberType, MemberSetup memberSetup)
        {
            var rayNormal = ray.Direction.GetNormal();
            var originNormalParam = rayNormal.ParameterOf(ray.Origin);
            var offsetMin = (0 - (int)memberSetup.YJustification) * memberType.Height / 2.0;
            var offsetMax = (2 - (int)memberSetup.YJustification) * memberType.Height / 2.0;
            if(memberSetup.Normal.Dot(ray.Direction.GetNormal().To3d())<0)
            {
                offsetMin *= -1.0;
                offsetMax *= -1.0;
            }
            return new Domain(new[] { originNormalParam + offsetMin, originNormalParam + offsetMax });
        }

        /// <summary>
        /// Returns 0 when no keep-out meets the band. Otherwise only the first overlapping keep-out
        /// is used. Example: band 0 to 0.4 and keep-out 0.3 to 1. The centre 0.2 is nearer Min, so
        /// the offset is 0.3 - 0.4 = -0.1.
        /// </summary>
        double GetOffset(Domain origin, List<Domain> keepOuts)
        {
            var keepout = keepOuts.FirstOrDefault(d => d.DoesIntersect(origin));
            if (keepout == null)
                return 0;

            var originCenterNormalParam = origin.RemapParameterToValue(0.5);
            if (Math.Abs(keepout.Min-originCenterNormalParam )< Math.Abs(originCenterNormalParam - keepout.Max))
                return keepout.Min - origin.Max;
            return keepout.Max - origin.Min;
        }

        /// <summary>
        /// Connections whose zone cannot be built are skipped, and so are zones that miss
        /// overallYDomain along the ray. The rest are merged with CreateUnion. Only the first two
        /// members of each connection are used.
        /// </summary>
        List<Domain> GetConnectionDomains(IEnumerable<Connection> connections, Ray2d ray, Plane plane, Domain overallYDomain, InitializeAxisContext c)
        {
            var rayDir = ray.Direction.Normalized();
            var rayNormal = ray.Direction.GetNormal();
            List<Domain> domains = new List<Domain>();
            foreach (var conn in connections)
            {
                if (TryGetConnectionZone(conn.Members[0], conn.Members[1], plane, ray.Direction, out var connRect))
                {
                    var rayDomain = new Domain(connRect.Corners.Select(p => rayDir.ParameterOf(p)));

                    if(overallYDomain.DoesIntersect(rayDomain))
                    {
                        var rayNormalDomain = new Domain(connRect.Corners.Select(p => rayNormal.ParameterOf(p)));

                        domains.Add(rayNormalDomain);
                    }
                }
            }

            if (!domains.Any())
                return new List<Domain>();

            return Domain.CreateUnion(domains);
        }

        /// <summary>
        /// The four plane pairs give the zone's four corners. If any triple of planes has no
        /// intersection point, no zone is returned.
        /// </summary>
        bool TryGetConnectionZone(Member m1, Member m2, Plane plane, Vector2d direction, out Rectangle2d rectangle)
        {
            var m1Top = m1.GetPlane(YJustification.Top, 0.5);
            var m1Bot = m1.GetPlane(YJustification.Bottom, 0.5);
            var m2Top = m2.GetPlane(YJustification.Top, 0.5);
            var m2Bot = m2.GetPlane(YJustification.Bottom, 0.5);
            var pairs = new List<List<Plane>>(4);
            pairs.Add(new List<Plane>(2) { m1Top, m2Top });
            pairs.Add(new List<Plane>(2) { m1Top, m2Bot });
            pairs.Add(new List<Plane>(2) { m1Bot, m2Top });
            pairs.Add(new List<Plane>(2) { m1Bot, m2Bot });

            List<Point3d> intersects = new List<Point3d>();

            foreach (var pair in pairs)
            {
                if (!PlanePlanePlane.Intersect(pair[0], pair[1], plane, out var intersect))
                {
                    rectangle = null; return false;
                }
                intersects.Add(intersect);
            }

            rectangle = new Rectangle2d(intersects.Select(p => p.To2d(plane)), direction);

            return true;
        }

        public override void Scale(double factor)
        {
          
        }
    }
}
