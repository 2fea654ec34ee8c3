using RenraNex.GH.Core.Components.Keyed.Specs;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Core.Components.Keyed;

/// <summary>
/// Extension methods for <see cref="ParamRegistry"/> that add RenraNex-specific 
/// parameter registration and return properly typed <see cref="ParamBuilder{TParam}"/> instances.
/// </summary>
public static class RenraNexParamRegistryExtensions
{
    /// <summary>
    /// Adds a <see cref="Member_Param"/> to the registry and returns a builder for chaining modifiers.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Member_Param> AddMember(this ParamRegistry registry, string name, string nickName, string description)
    {
        // The key defaults to the display name; chain WithKey when two inputs share a name or when
        // the lookup key must stay fixed after the label changes.
        return registry.Add<Member_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="Connection_Param"/> to the registry and returns a builder for chaining modifiers.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Connection_Param> AddConnection(this ParamRegistry registry, string name, string nickName, string description)
    {
        // The spec is stored in the registry before this returns, so every later modifier on the
        // builder edits that stored spec.
        return registry.Add<Connection_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds an <see cref="Assembly_Param"/> to the registry and returns a builder for chaining modifiers.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Assembly_Param> AddAssembly(this ParamRegistry registry, string name, string nickName, string description)
    {
        // Only IGH_Param types with a parameterless constructor can be added, because the spec
        // builds the param by calling new().
        return registry.Add<Assembly_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="Structure_Param"/> to the registry and returns a builder for chaining modifiers.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Structure_Param> AddStructure(this ParamRegistry registry, string name, string nickName, string description)
    {
        // Access keeps its default until AsList or AsTree is chained, so a structure input reads
        // as a single item unless one of them is called.
        return registry.Add<Structure_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="Condition_Param{T}"/> to the registry for a specific member property type.
    /// </summary>
    /// <typeparam name="T">The member property type the condition applies to.</typeparam>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Condition_Param<T>> AddCondition<T>(this ParamRegistry registry, string name, string nickName, string description)
    {
        // Use the generic overload when the condition is checked against a member property of type
        // T, and the untyped overload for assembly-level conditions.
        return registry.Add<Condition_Param<T>>(name, nickName, description);
    }

    /// <summary>
    /// Adds a general <see cref="Condition_Param"/> to the registry.
    /// Use this for assembly-level conditions (no member property type).
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Condition_Param> AddCondition(this ParamRegistry registry, string name, string nickName, string description)
    {
        // The general condition param is the one ChangeComponent registers for its optional
        // condition input.
        return registry.Add<Condition_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="Change_Param{T}"/> to the registry for a specific member property type.
    /// </summary>
    /// <typeparam name="T">The member property type the change applies to.</typeparam>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Change_Param<T>> AddChange<T>(this ParamRegistry registry, string name, string nickName, string description)
    {
        // Use the typed overload when the change writes a member property of type T, and the
        // untyped overload for changes with no property type.
        return registry.Add<Change_Param<T>>(name, nickName, description);
    }

    /// <summary>
    /// Adds a general <see cref="Change_Param"/> to the registry.
    /// Use this for assembly-level changes (no member property type).
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<Change_Param> AddChange(this ParamRegistry registry, string name, string nickName, string description)
    {
        // The untyped change param is the one ChangeComponent registers for its change output.
        return registry.Add<Change_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="MemberIntersector_Param"/> to the registry.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<MemberIntersector_Param> AddMemberIntersector(this ParamRegistry registry, string name, string nickName, string description)
    {
        // Registering does not make the input optional; chain Optional, Hidden or Removable when
        // it may be left unconnected.
        return registry.Add<MemberIntersector_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="ConnectionType_Param"/> to the registry.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<ConnectionType_Param> AddConnectionType(this ParamRegistry registry, string name, string nickName, string description)
    {
        // The display name also becomes the key, so giving two params the same name without
        // WithKey gives them the same key.
        return registry.Add<ConnectionType_Param>(name, nickName, description);
    }

    /// <summary>
    /// Adds a <see cref="MemberType_Param"/> to the registry.
    /// </summary>
    /// <paramref name="registry">The parameter registry to add to.</paramref>
    /// <paramref name="name">The display name of the parameter.</paramref>
    /// <paramref name="nickName">The short name shown on the component.</paramref>
    /// <paramref name="description">The tooltip description.</paramref>
    /// <returns>A builder for configuring the parameter.</returns>
    public static ParamBuilder<MemberType_Param> AddMemberType(this ParamRegistry registry, string name, string nickName, string description)
    {
        // The builder holds the registry, so WithKey, Hidden and Removable update the registry's
        // records as well as the spec.
        return registry.Add<MemberType_Param>(name, nickName, description);
    }
}
