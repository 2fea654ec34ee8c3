/*
 * Gives short names for reading typed RenraNex and condition/change inputs from a ParamAccess by
 * key. Each single-item method forwards to context.Item and each list method to context.List,
 * passing the Grasshopper goo wrapper type first and the unwrapped value type second. The second
 * class adds fallbacks for condition inputs that supply a constant true or false condition when no
 * value is present.
 */
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.GH.Core.Components.Keyed.Accessors;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;

namespace RenraNex.GH.Core.Components.Keyed;

/// <summary>
/// Each method is a thin alias: the goo/value type pairing is fixed here, so a component only names
/// the key and gets back an accessor already typed for that pairing.
/// </summary>
public static class RenraNexParamAccessExtensions
{
    // ========== Single Item Accessors ==========

    public static GooItemAccessor<GH_Member, Member> Member(this ParamAccess context, string key)
         => context.Item<GH_Member, Member>(key);

    public static GooItemAccessor<GH_Connection, Connection> Connection(this ParamAccess context, string key)
     => context.Item<GH_Connection, Connection>(key);

    public static GooItemAccessor<GH_Assembly, IAssembly> Assembly(this ParamAccess context, string key)
     => context.Item<GH_Assembly, IAssembly>(key);

    public static GooItemAccessor<GH_Structure, Structure> Structure(this ParamAccess context, string key)
     => context.Item<GH_Structure, Structure>(key);

    public static GooItemAccessor<GH_MemberIntersector, IMemberIntersector> MemberIntersector(this ParamAccess context, string key)
     => context.Item<GH_MemberIntersector, IMemberIntersector>(key);

    public static GooItemAccessor<GH_RenraNexObject, IRenraNexObject> RenraNexObject(this ParamAccess context, string key)
     => context.Item<GH_RenraNexObject, IRenraNexObject>(key);

    /// <summary>
    /// Generic condition accessor; T picks the GH_Condition&lt;T&gt; wrapper and
    /// ICondition&lt;T&gt; value, and it coexists with the non-generic Condition overload below
    /// because their arity differs.
    /// </summary>
    public static GooItemAccessor<GH_Condition<T>, ICondition<T>> Condition<T>(this ParamAccess context, string key)
     => context.Item<GH_Condition<T>, ICondition<T>>(key);

    public static GooItemAccessor<GH_Condition, ICondition> Condition(this ParamAccess context, string key)
     => context.Item<GH_Condition, ICondition>(key);

    /// <summary>
    /// The change interfaces are spelled with their full namespace in both the item and list forms.
    /// </summary>
    public static GooItemAccessor<GH_Change<T>, STUDIO.Core.Changes.Abstractions.IChange<T>> Change<T>(this ParamAccess context, string key)
     => context.Item<GH_Change<T>, STUDIO.Core.Changes.Abstractions.IChange<T>>(key);

    public static GooItemAccessor<GH_Change, STUDIO.Core.Changes.Abstractions.IChange> Change(this ParamAccess context, string key)
     => context.Item<GH_Change, STUDIO.Core.Changes.Abstractions.IChange>(key);

    public static GooItemAccessor<GH_ConnectionType, IConnectionType> ConnectionType(this ParamAccess context, string key)
     => context.Item<GH_ConnectionType, IConnectionType>(key);

    public static GooItemAccessor<GH_MemberType, IMemberType> MemberType(this ParamAccess context, string key)
     => context.Item<GH_MemberType, IMemberType>(key);

    // ========== List Accessors ==========

    public static GooListAccessor<GH_Member, Member> MemberList(this ParamAccess context, string key)
     => context.List<GH_Member, Member>(key);

    /// <summary>
    /// List accessors mirror the single-item set one for one, with the same goo/value pairs, but go
    /// through context.List instead of context.Item.
    /// </summary>
    public static GooListAccessor<GH_Connection, Connection> ConnectionList(this ParamAccess context, string key)
     => context.List<GH_Connection, Connection>(key);

    public static GooListAccessor<GH_Assembly, IAssembly> AssemblyList(this ParamAccess context, string key)
     => context.List<GH_Assembly, IAssembly>(key);

    public static GooListAccessor<GH_Structure, Structure> StructureList(this ParamAccess context, string key)
     => context.List<GH_Structure, Structure>(key);

    public static GooListAccessor<GH_MemberIntersector, IMemberIntersector> MemberIntersectorList(this ParamAccess context, string key)
     => context.List<GH_MemberIntersector, IMemberIntersector>(key);

    public static GooListAccessor<GH_RenraNexObject, IRenraNexObject> RenraNexObjectList(this ParamAccess context, string key)
     => context.List<GH_RenraNexObject, IRenraNexObject>(key);

    public static GooListAccessor<GH_Condition<T>, ICondition<T>> ConditionList<T>(this ParamAccess context, string key)
     => context.List<GH_Condition<T>, ICondition<T>>(key);

    public static GooListAccessor<GH_Condition, ICondition> ConditionList(this ParamAccess context, string key)
     => context.List<GH_Condition, ICondition>(key);

    public static GooListAccessor<GH_Change<T>, STUDIO.Core.Changes.Abstractions.IChange<T>> ChangeList<T>(this ParamAccess context, string key)
     => context.List<GH_Change<T>, STUDIO.Core.Changes.Abstractions.IChange<T>>(key);

    public static GooListAccessor<GH_Change, STUDIO.Core.Changes.Abstractions.IChange> ChangeList(this ParamAccess context, string key)
     => context.List<GH_Change, STUDIO.Core.Changes.Abstractions.IChange>(key);

    public static GooListAccessor<GH_ConnectionType, IConnectionType> ConnectionTypeList(this ParamAccess context, string key)
     => context.List<GH_ConnectionType, IConnectionType>(key);

    public static GooListAccessor<GH_MemberType, IMemberType> MemberTypeList(this ParamAccess context, string key)
     => context.List<GH_MemberType, IMemberType>(key);
}

/// <summary>
/// Fallbacks apply only to generic condition item accessors, so the returned ICondition&lt;T&gt;
/// matches the accessor's T.
/// </summary>
public static class ConditionParamAccessExtensions
{
    /// <summary>
    /// Lets an optional condition input default to accepting everything: when the accessor has no
    /// value a new TrueCondition&lt;T&gt; is returned, otherwise the supplied condition.
    /// </summary>
    public static ICondition<T> OrTrue<T>(this GooItemAccessor<GH_Condition<T>, ICondition<T>> accessor)
    {
        // Handle null/missing param
        if (!accessor.HasValue)
        {
            // A fresh instance is built on each call without a value; nothing is cached.
            return new STUDIO.Core.Conditions.Primitives.TrueCondition<T>();
        }

        // Get is reached only after HasValue has been checked.
        return accessor.Get();
    }

    /// <summary>
    /// Same as OrTrue, but a missing input falls back to a FalseCondition&lt;T&gt;, so it defaults
    /// to rejecting everything.
    /// </summary>
    public static ICondition<T> OrFalse<T>(this GooItemAccessor<GH_Condition<T>, ICondition<T>> accessor)
    {
        // Handle null/missing param
        if (!accessor.HasValue)
        {
            return new STUDIO.Core.Conditions.Primitives.FalseCondition<T>();
        }

        return accessor.Get();
    }
}
