/*
 * Represents a structural connection between members, stored as member ids plus a parameter on
 * each member's axis where the connection sits. Geometry is always resolved on demand: each query
 * looks up the member through Context, evaluates its axis at the stored parameter, and builds
 * points, directions, planes and boxes from those values. The connection type is kept both as an
 * object and as an id that is resolved against the active project. CreateLocalContext copies the
 * connection and its members into a fresh context. Because tolerances and type lookups read
 * RenraNexProject.ActiveProject, an active project must exist before instances are created.
 */
using STUDIO.Core;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.DataStructures.Hierarchical;
using STUDIO.Core.DataStructures.Mapping;
using STUDIO.Core.DataStructures.Tables;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Operators.Convert;
using STUDIO.Core.Generators.Ids;
using STUDIO.Core.Graphs;
using STUDIO.Core.Logging;
using STUDIO.Core.Messaging;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Comparer;
using STUDIO.Core.Utility.Extensions;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Utility.Objects;
using STUDIO.Core.Visualization;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Projects;
using RenraNex.Serialization;
using System.Text.Json.Serialization;

namespace RenraNex.Connections
{
    [Serializable]
    [JsonConverter(typeof(ConnectionConverter))]
    public class Connection : Component, IPrototype<Connection>, ITransformable, IBoundable3d
    {
        /// <summary>
        /// Cached type object; it is kept in step with _connectionTypeId by both property setters.
        /// </summary>
        private IConnectionType _connectionType;

        private Guid _connectionTypeId;

        [JsonIgnore]
        public IConnectionType ConnectionType
        {
            get
            {
                if (this._connectionType != null)
                {
                    return this._connectionType;
                }

                // When only the id is known, the type is looked up in the active project on every
                // read; the result is returned but not written back to _connectionType.
                if (this._connectionTypeId != Guid.Empty && RenraNexProject.ActiveProject.ConnectionTypes.TryGet(this._connectionTypeId, out IConnectionType result))
                {
                    return result;
                }

                return null;
            }
            set
            {
                this._connectionType = value;
                if (value != null)
                {
                    this._connectionTypeId = value.Id;
                }
                else
                {
                    this._connectionTypeId = Guid.Empty;
                }
            }
        }

        public Guid ConnectionTypeId
        {
            get
            {
                return this._connectionTypeId;
            }
            set
            {
                this._connectionTypeId = value;
                // Setting the id re-resolves the object, so an id missing from the active project
                // leaves ConnectionType null while ConnectionTypeId keeps the id.
                if (value != Guid.Empty && RenraNexProject.ActiveProject.ConnectionTypes.TryGet(value, out IConnectionType result))
                {
                    this._connectionType = result;
                }
                else
                {
                    this._connectionType = null;
                }
            }
        }

        public bool InvertPriority { get; set; }

        /// <summary>
        /// Member Ids
        /// </summary>
        public List<Guid> MemberIds { get; set; } = new List<Guid>();

        /// <summary>
        /// Keyed by member id; every id in MemberIds needs an entry here, because the geometry
        /// getters index this dictionary and a missing key throws KeyNotFoundException.
        /// </summary>
        internal Dictionary<Guid, ConnectionMemberData> MemberData { get; set; } = new Dictionary<Guid, ConnectionMemberData>();

        /// <summary>
        /// Both tolerances are copied from the active project when the object is created, so later
        /// project changes do not reach existing connections.
        /// </summary>
        public double AngularTolerance { get; set; } = RenraNexProject.ActiveProject.AngularTolerance;

        public double DistanceTolerance { get; set; } = RenraNexProject.ActiveProject.DistanceTolerance;

        [JsonIgnore]
        public List<Member> Members => this.MemberIds.Select(i => this.Context?.Members[i]).ToList();

        [JsonIgnore]
        public bool IsPointConnection => this.IntersectionDistance < DistanceTolerance;

        /// <summary>
        /// Averages the connection point of every member; points (0,0,0) and (2,0,0) give (1,0,0).
        /// </summary>
        [JsonIgnore]
        public Point3d IntersectionPoint => Point3d.Average(this.MemberIds.Select(GetConnectionPoint));
        /// <summary>
        /// Spans from the first to the last MemberData entry; with the two entries added by the
        /// constructor, this is the gap between the two axes.
        /// </summary>
        [JsonIgnore]
        public Line IntersectionSpring => new Line(GetConnectionPoint(this.MemberData.First().Key), GetConnectionPoint(this.MemberData.Last().Key));
        [JsonIgnore]
        public double IntersectionDistance => GetConnectionPoint(this.MemberData.First().Key).DistanceTo(GetConnectionPoint(this.MemberData.Last().Key));

        public Connection(Member member1, Member member2, ConnectionMemberData memberData1, ConnectionMemberData memberData2)
        {
            this.Id = Guid.NewGuid();
            // Two members named "A" and "B" give the name "A-B".
            this.Name = member1.Name + "-" + member2.Name;
            this.Color = ColorGenerator.GlobalGenerator.Next();
            this.MemberIds = [member1.Id, member2.Id];
            this.MemberData[member1.Id] = memberData1;
            // If both members share an id, the second entry overwrites the first and MemberData
            // holds one value.
            this.MemberData[member2.Id] = memberData2;
        }

        internal Connection() { }

        public Connection Duplicate()
        {
            // The copy keeps the same Id. MemberIds and MemberData get new containers, and each
            // ConnectionMemberData is duplicated, so editing parameters on the copy leaves the
            // original unchanged. Context is not assigned here.
            return new Connection()
            {
                Id = this.Id,
                Name = this.Name,
                Color = this.Color,
                Attributes = this.Attributes.Duplicate(),
                StructureId = this.StructureId,
                DistanceTolerance = this.DistanceTolerance,
                ConnectionTypeId = this.ConnectionTypeId,
                InvertPriority = this.InvertPriority,
                AngularTolerance = this.AngularTolerance,
                MemberIds = new List<Guid>(this.MemberIds),
                MemberData = this.MemberData.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Duplicate()),
            };
        }

        public Vector3d GetLocalMemberDirection(Guid memberId)
        {
            var geometricAxis = this.Context.Members[memberId].Axis;
            var data = this.MemberData[memberId];
            return geometricAxis.DirectionAtParameter(data.Parameter);
        }

        public Vector3d GetLocalMemberNormal(Guid memberId)
        {
            var geometricAxis = this.Context.Members[memberId].Axis;
            return geometricAxis.NormalAt(this.MemberData[memberId].Parameter);
        }

        public Point3d GetConnectionPoint(Guid memberId)
        {
            var geometricAxis = this.Context.Members[memberId].Axis;
            return geometricAxis.PointAtParameter(this.MemberData[memberId].Parameter);
        }

        public double GetConnectionParameter(Guid memberId)
        {
            return this.MemberData[memberId].Parameter;
        }

        public void SetConnectionParameter(Guid memberId, double parameter)
        {
            this.MemberData[memberId].Parameter = parameter;
        }

        /// <summary>
        /// Returns the axis segment that contains the stored parameter for the given member.
        /// </summary>
        public MemberSegment GetInvolvedSegment(Guid memberId)
        {
            var data = this.MemberData[memberId];
            var geometricAxis = this.Context.Members[memberId].Axis;
            return geometricAxis.GetSegmentAt(data.Parameter);
        }

        public override IComponentContext CreateLocalContext()
        {
            // The new context reuses the current member and connection types but starts with no
            // components of its own.
            IComponentContext localContext = new ComponentContext(Context.MemberTypes, Context.ConnectionTypes);

            Connection duplicateConnection = Duplicate();

            duplicateConnection.SwitchContext(localContext);

            // Members are read through the original Context, so every member must resolve there.
            foreach (var member in Members)
            {
                var memberDuplicate = member.Duplicate();

                // Each member copy is detached from its assembly, and its connection list is
                // reduced to this connection, so the local context holds only this connection and
                // its members.
                memberDuplicate.AssemblyId = Guid.Empty;
                memberDuplicate.ConnectionIds.Clear();
                memberDuplicate.ConnectionIds.Add(this.Id);

                memberDuplicate.SwitchContext(localContext);
            }

            return localContext;
        }

        /// <summary>
        /// Only the first two members are used, so fewer than two members makes the indexing throw.
        /// The result is the set of points where the two members' axis-aligned boxes, taken at
        /// their connection parameters, intersect, and it can be empty.
        /// </summary>
        public List<Point3d> GetBoundingPoints()
        {
            MemberGeometryProvider provider = new MemberGeometryProvider();

            Member member1 = Members[0];
            Box member1Box = provider.GetAxisAlignedBox(member1, GetConnectionParameter(member1.Id));

            Member member2 = Members[1];
            Box member2Box = provider.GetAxisAlignedBox(member2, GetConnectionParameter(member2.Id));

            BoxBox.Intersect(member1Box, member2Box, out var intersectionPoints);
            return intersectionPoints;
        }

        public Box GetBoundingBox(Plane plane)
        {
            var points = GetBoundingPoints();
            // When the boxes do not intersect, a zero-size box on Plane.XY is returned instead of
            // building a box from no points.
            return points.Count == 0 ? new Box(new Domain(0, 0), new Domain(0, 0), new Domain(0, 0), Plane.XY) : new Box(points, plane);
        }

        public void Transform(Transform transform)
        {
        }

        public override void Scale(double factor)
        {
            var transform = STUDIO.Core.Geometry.Transform.CreateScale(factor);
            Transform(transform);

            // Angles do not change under uniform scaling, so only the distance tolerance is
            // multiplied. A factor of 2 turns 0.001 into 0.002.
            this.DistanceTolerance *= factor;
        }

        /// <summary>
        /// Returns the first member whose id differs from the given one, or null when every member
        /// has that id.
        /// </summary>
        public Member GetOtherMember(Member firstMember)
        {
            foreach (var member in Members)
            {
                if (member.Id != firstMember.Id)
                {
                    return member;
                }
            }
            return null;
        }

        public Guid GetOtherMemberId(Guid memberId)
        {
            foreach (var id in MemberIds)
            {
                if (id != memberId)
                {
                    return id;
                }
            }
            // Guid.Empty signals that no id other than memberId was found.
            return Guid.Empty;
        }

        internal Vector3d GetPlanarConnectionNormal()
        {
            var dir1 = GetLocalMemberDirection(MemberIds[0]);
            var dir2 = GetLocalMemberDirection(MemberIds[1]);
            var angle = dir1.AngleTo(dir2);

            // An angle near 0 or near π, within the project's angular tolerance rather than this
            // connection's, means the two directions are collinear or parallel, so their cross
            // product cannot define a normal.
            if (Math.Abs(Math.PI - angle) < RenraNexProject.ActiveProject.AngularTolerance || angle < RenraNexProject.ActiveProject.AngularTolerance)
            {
                if (this.IsPointConnection)
                {
                    // Parallel axes that meet at one point leave the plane undefined.
                    return null;
                }
                else
                {
                    if (this.IntersectionSpring != null)
                    {
                        // For parallel axes that do not meet, the offset between them supplies the
                        // second in-plane direction.
                        return dir1.Cross(this.IntersectionSpring.Direction.Normalized()).Normalized();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return dir1.Cross(dir2).Normalized();
        }

        public Plane GetConnectionPlane()
        {
            var dir1 = GetLocalMemberDirection(MemberIds[0]);
            var dir2 = GetLocalMemberDirection(MemberIds[1]);

            // This uses the project's angular tolerance. Parallel directions cannot span a plane,
            // so null is returned.
            if (dir1.IsParallelTo(dir2, RenraNexProject.ActiveProject.AngularTolerance))
            {
                return null;
            }
            else
            {
                // The plane passes through the averaged intersection point and is spanned by the
                // two local member directions.
                return new Plane(this.IntersectionPoint, dir1, dir2);
            }
        }

    }
}
