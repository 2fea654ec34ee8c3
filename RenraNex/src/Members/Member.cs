/*
 * Represents a structural member as a segmented axis plus a member type. The type is referenced by
 * id and resolved from the active project. Justification values offset the profile from the axis,
 * connections and the assembly are resolved by id through Context, and operations are kept in a
 * list. Duplicate copies every persisted field by value, and CreateLocalContext uses that copy to
 * put a detached member into a fresh context. Equality and hashing look only at the name and the
 * analytical axis end points.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members.Helpers;
using RenraNex.Model;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members
{
    [Serializable]
    [JsonConverter(typeof(MemberConverter))]
    public class Member : Component, IPrototype<Member>, IBoundable3d, ITransformable
    {
        /// <summary>
        /// This is the cached type object. _memberTypeId is the persisted reference, and the two
        /// are kept in sync by both setters.
        /// </summary>
        private IMemberType _memberType;
        private Guid _memberTypeId;

        [JsonIgnore]
        public IMemberType MemberType
        {
            get
            {
                // The cached object wins. Otherwise the id is looked up in the active project on
                // every read, and the result is not stored.
                if (_memberType != null)
                {
                    return _memberType;
                }

                if (_memberTypeId != Guid.Empty && RenraNexProject.ActiveProject.MemberTypes.TryGet(_memberTypeId, out IMemberType resolvedType))
                {
                    return resolvedType;
                }

                return null;
            }
            set
            {
                // Setting null clears the id too, so the getter cannot fall back to a stale
                // lookup.
                _memberType = value;

                if (value != null)
                {
                    _memberTypeId = value.Id;
                }
                else
                {
                    _memberTypeId = Guid.Empty;
                }
            }
        }

        public Guid MemberTypeId
        {
            get => _memberTypeId;
            // An id absent from the active project is kept while the cache is cleared, so a later
            // read retries the lookup and finds the type once it has been added.
            set
            {
                _memberTypeId = value;

                if (value != Guid.Empty && RenraNexProject.ActiveProject.MemberTypes.TryGet(value, out IMemberType type))
                {
                    _memberType = type;
                }
                else
                {
                    _memberType = null;
                }
            }
        }

        public SegmentedMemberAxis Axis { get; set; }

        [JsonIgnore]
        public double Length => Axis.Length;

        public int Priority { get; set; }

        /// <summary>
        /// The list is rebuilt on each access. Without a Context it is empty, and ids that the
        /// context cannot resolve are skipped.
        /// </summary>
        [JsonIgnore]
        public List<Connection> Connections
        {
            get
            {
                List<Connection> connections = new List<Connection>();

                if (Context != null)
                {
                    foreach (Guid id in this.ConnectionIds)
                    {
                        if (Context.Connections.TryGet(id, out Connection connection))
                        {
                            connections.Add(connection);
                        }
                    }
                }

                return connections;
            }
        }

        /// <summary>
        /// Neighbors holds one entry per resolved connection, so two connections to the same member
        /// give that member twice.
        /// </summary>
        [JsonIgnore]
        public List<Member> Neighbors { get => Connections.Select(c => c.GetOtherMember(this)).ToList(); }

        [JsonIgnore]
        public IAssembly Assembly => Context?.Assemblies[AssemblyId];

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public XJustification XJustification { get; set; } = XJustification.Center;

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public YJustification YJustification { get; set; } = YJustification.Middle;

        public HashSet<Guid> ConnectionIds { get; set; } = new HashSet<Guid>();

        public Guid AssemblyId { get; set; } = Guid.Empty;

        public List<IOperation> Operations { get; set; } = new List<IOperation>();

        /// <summary>
        /// Each call creates a new Id and takes the next color from the global generator.
        /// normalAtStart is handed to the axis to orient it.
        /// </summary>
        public Member(ISegmentedCurve analyticalAxis, string name = "", Vector3d normalAtStart = null)
            : this()
        {
            Id = Guid.NewGuid();

            Name = name;

            Color = ColorGenerator.GlobalGenerator.Next();

            Axis = new SegmentedMemberAxis(analyticalAxis, normalAtStart);
        }

        /// <summary>
        /// Leaves Id empty and Axis null. Callers such as Duplicate fill them through initializers.
        /// </summary>
        public Member() { }


        public Member Duplicate()
        {
            // The copy keeps the same Id. Setting MemberTypeId resolves the type again from the
            // active project rather than reusing this member's cached object.
            return new Member
            {
                Id = this.Id,
                Name = this.Name,
                Color = this.Color,
                Attributes = this.Attributes.Duplicate(),
                StructureId = this.StructureId,
                MemberTypeId = this.MemberTypeId,
                Axis = this.Axis.Duplicate(),
                Priority = this.Priority,
                ConnectionIds = new HashSet<Guid>(this.ConnectionIds),
                AssemblyId = this.AssemblyId,
                Operations = this.Operations.Select(s => s.Duplicate()).ToList(),
                XJustification = this.XJustification,
                YJustification = this.YJustification,
            };

        }

        /// <summary>
        /// Restores member back to original axis-base state (no operations and original axis definition)
        /// </summary>
        public void Reset()
        {
            // Only Connection and Member operations are removed, so operations from other sources
            // survive. Axis.Reset then receives the member with those operations already gone.
            ClearOperationsOfType(OperationSource.Connection);
            ClearOperationsOfType(OperationSource.Member);
            Axis.Reset(this);
        }

        public void ClearOperationsOfType(OperationSource source)
        {
            Operations.RemoveAll(op => op.OperationSource == source);
        }

        public void UpdateParameterization()
        {
            Axis.UpdateParameterization(this);
        }

        public Box GetBoundingBox(Plane plane) => Axis.GetBoundingBox(this, plane);

        public Plane GetPlane(XJustification xJustification, double parameter) => AxisUtilities.GetXPlane(this, xJustification, parameter);

        public Plane GetPlane(YJustification yJustification, double parameter) => AxisUtilities.GetYPlane(this, yJustification, parameter);

        /// <summary>
        /// Transforms member's axis via a transformation matrix
        /// </summary>
        /// <param name="transform"></param>
        public void Transform(Transform transform) => TransformMember.Execute(this, transform);

        public override void Scale(double factor)
        {
            Axis.Scale(factor);
        }

        /// <summary>
        /// The new context shares the member types and connection types. The duplicate is stripped
        /// of connection and assembly ids so it refers to nothing outside the local context.
        /// </summary>
        public override IComponentContext CreateLocalContext()
        {
            ComponentContext local = new ComponentContext(Context.MemberTypes, Context.ConnectionTypes);

            Member duplicate = Duplicate();
            duplicate.ConnectionIds.Clear();
            duplicate.AssemblyId = Guid.Empty;

            duplicate.SwitchContext(local);

            return local;
        }

        public override string ToString()
        {
            return "Member: " + Name;
        }

        public override int GetHashCode()
        {
            // For component hashes a, b and c the result is ((((1 << 2) ^ a) << 2) ^ b) << 2 ^ c,
            // using the name, the start point and the end point.
            IEnumerable<int> hashes = new List<object>()
            {
                Name,
                Axis.Analytical.Start,
                Axis.Analytical.End
            }.Select(p => p.GetHashCode());

            unchecked
            {
                int hash = 1;

                foreach (int h in hashes)
                {
                    hash = (hash << 2) ^ h;
                }

                return hash;
            }
        }

        /// <summary>
        /// The exact runtime type must match, so a subclass instance never equals a plain Member.
        /// Id, type and operations are ignored, in line with GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }

            Member member = (Member)obj;

            if (member.Name != this.Name)
            {
                return false;
            }

            if (member.Axis.Analytical.Start != this.Axis.Analytical.Start)
            {
                return false;
            }

            if (member.Axis.Analytical.End != this.Axis.Analytical.End)
            {
                return false;
            }

            return true;
        }
    }
}
