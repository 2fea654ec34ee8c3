/*
 * Adds named shortcuts to ParamRegistry for declaring the plug-in's parameter types. Each one
 * forwards name, nickname and description to registry.Add, with the matching Param class as the
 * type argument. The ParamBuilder that Add returns is passed straight back to the caller.
 */
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Specs;

namespace RenraNex.GH.Core.Components.Extensions
{
    public static class RenraNexParamRegistryExtensions
    {
        /// <summary>
        /// Member_Param is the parameter paired with GH_Member and Member in MemberChangeComponent,
        /// the same pair that the Member accessor reads.
        /// </summary>
        public static ParamBuilder<Member_Param> AddMember(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<Member_Param>(name, nickName, description);

        public static ParamBuilder<Connection_Param> AddConnection(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<Connection_Param>(name, nickName, description);

        public static ParamBuilder<Assembly_Param> AddAssembly(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<Assembly_Param>(name, nickName, description);

        public static ParamBuilder<Structure_Param> AddStructure(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<Structure_Param>(name, nickName, description);

        public static ParamBuilder<MemberIntersector_Param> AddMemberIntersector(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<MemberIntersector_Param>(name, nickName, description);

        public static ParamBuilder<ConnectionType_Param> AddConnectionType(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<ConnectionType_Param>(name, nickName, description);

        /// <summary>
        /// As with the others, nothing is checked here, and name, nickname and description reach
        /// registry.Add unchanged.
        /// </summary>
        public static ParamBuilder<MemberType_Param> AddMemberType(this ParamRegistry registry, string name, string nickName, string description)
            => registry.Add<MemberType_Param>(name, nickName, description);
    }
}
