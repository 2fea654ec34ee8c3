/*
 * Adds typed shortcuts to ParamAccess for the plug-in's own parameter types, each looking an input
 * up by a string key. Every method pairs a Grasshopper goo wrapper with the value it wraps. The
 * single-item methods forward to context.Item and the list methods to context.List, so a component
 * can call context.Member(key) instead of spelling out both type arguments.
 */
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Accessors;

namespace RenraNex.GH.Core.Components.Extensions
{
    public static class RenraNexParamAccessExtensions
    {
        /// <summary>
        /// Returns an accessor for one item, where GH_Member is the wrapper type read from the
        /// input and Member is the value handed back.
        /// </summary>
        public static GooItemAccessor<GH_Member, Member> Member(this ParamAccess context, string key)
            => context.Item<GH_Member, Member>(key);

        public static GooItemAccessor<GH_Connection, Connection> Connection(this ParamAccess context, string key)
            => context.Item<GH_Connection, Connection>(key);

        /// <summary>
        /// This method and AssemblyList work with the IAssembly interface, so any assembly
        /// implementation passes through.
        /// </summary>
        public static GooItemAccessor<GH_Assembly, IAssembly> Assembly(this ParamAccess context, string key)
            => context.Item<GH_Assembly, IAssembly>(key);

        public static GooItemAccessor<GH_Structure, Structures.Structure> Structure(this ParamAccess context, string key)
            => context.Item<GH_Structure, Structures.Structure>(key);

        /// <summary>
        /// The intersector interface is written relative to the enclosing RenraNex namespace
        /// because its namespace has no using directive.
        /// </summary>
        public static GooItemAccessor<GH_MemberIntersector, Members.DetailGenerators.Intersectors.IMemberIntersector> MemberIntersector(this ParamAccess context, string key)
            => context.Item<GH_MemberIntersector, Members.DetailGenerators.Intersectors.IMemberIntersector>(key);

        /// <summary>
        /// Reads the common IRenraNexObject interface, letting one input take members,
        /// connections or other plug-in objects alike.
        /// </summary>
        public static GooItemAccessor<GH_RenraNexObject, IRenraNexObject> RenraNexObject(this ParamAccess context, string key)
            => context.Item<GH_RenraNexObject, IRenraNexObject>(key);

        public static GooItemAccessor<GH_ConnectionType, IConnectionType> ConnectionType(this ParamAccess context, string key)
            => context.Item<GH_ConnectionType, IConnectionType>(key);

        public static GooItemAccessor<GH_MemberType, IMemberType> MemberType(this ParamAccess context, string key)
            => context.Item<GH_MemberType, IMemberType>(key);

        /// <summary>
        /// List variants return a GooListAccessor over the same wrapper and value pair as the
        /// matching item method.
        /// </summary>
        public static GooListAccessor<GH_Member, Member> MemberList(this ParamAccess context, string key)
            => context.List<GH_Member, Member>(key);

        public static GooListAccessor<GH_Connection, Connection> ConnectionList(this ParamAccess context, string key)
            => context.List<GH_Connection, Connection>(key);

        public static GooListAccessor<GH_Assembly, IAssembly> AssemblyList(this ParamAccess context, string key)
            => context.List<GH_Assembly, IAssembly>(key);

        public static GooListAccessor<GH_Structure, Structures.Structure> StructureList(this ParamAccess context, string key)
            => context.List<GH_Structure, Structures.Structure>(key);

        public static GooListAccessor<GH_MemberIntersector, Members.DetailGenerators.Intersectors.IMemberIntersector> MemberIntersectorList(this ParamAccess context, string key)
            => context.List<GH_MemberIntersector, Members.DetailGenerators.Intersectors.IMemberIntersector>(key);

        /// <summary>
        /// This is the list form of the interface-based reader above, for inputs that mix different
        /// object kinds.
        /// </summary>
        public static GooListAccessor<GH_RenraNexObject, IRenraNexObject> RenraNexObjectList(this ParamAccess context, string key)
            => context.List<GH_RenraNexObject, IRenraNexObject>(key);

        public static GooListAccessor<GH_ConnectionType, IConnectionType> ConnectionTypeList(this ParamAccess context, string key)
            => context.List<GH_ConnectionType, IConnectionType>(key);

        /// <summary>
        /// Each method here only forwards, so a new parameter type needs a matching item and list
        /// pair.
        /// </summary>
        public static GooListAccessor<GH_MemberType, IMemberType> MemberTypeList(this ParamAccess context, string key)
            => context.List<GH_MemberType, IMemberType>(key);
    }
}
