using STUDIO.GH.Components.Keyed.Accessors;
using STUDIO.GH.Params;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;

namespace STUDIO.GH.Components.Keyed.Extensions
{
    /// <summary>
    /// Typed shortcuts over ParamAccess.Item and ParamAccess.List for condition and change inputs,
    /// so callers need not spell out the goo and value type pair. Each generic overload pairs
    /// GH_Condition&lt;T&gt; or GH_Change&lt;T&gt; with its interface, and each non-generic
    /// overload pairs the untyped wrapper with the untyped interface. Picking the wrong overload
    /// means the goo type no longer matches the registered parameter, so retrieval can come back
    /// empty.
    /// </summary>
    public static class ParamAccessExtensions
    {
        /// <summary>
        /// Extension method for ParamAccess to get a condition accessor
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooItemAccessor for the specified condition</returns>
        public static GooItemAccessor<GH_Condition<T>, ICondition<T>> Condition<T>(this ParamAccess context, string key)
            => context.Item<GH_Condition<T>, ICondition<T>>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a condition accessor
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooItemAccessor for the specified condition</returns>
        public static GooItemAccessor<GH_Condition, ICondition> Condition(this ParamAccess context, string key)
            => context.Item<GH_Condition, ICondition>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a change accessor
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooItemAccessor for the specified change</returns>
        public static GooItemAccessor<GH_Change<T>, IChange<T>> Change<T>(this ParamAccess context, string key)
            => context.Item<GH_Change<T>, IChange<T>>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a change accessor
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooItemAccessor for the specified change</returns>
        public static GooItemAccessor<GH_Change, IChange> Change(this ParamAccess context, string key)
            => context.Item<GH_Change, IChange>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a list of condition accessors
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooListAccessor for the specified condition list</returns>
        public static GooListAccessor<GH_Condition<T>, ICondition<T>> ConditionList<T>(this ParamAccess context, string key)
            => context.List<GH_Condition<T>, ICondition<T>>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a list of condition accessors
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooListAccessor for the specified condition list</returns>
        public static GooListAccessor<GH_Condition, ICondition> ConditionList(this ParamAccess context, string key)
            => context.List<GH_Condition, ICondition>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a list of change accessors
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooListAccessor for the specified change list</returns>
        public static GooListAccessor<GH_Change<T>, IChange<T>> ChangeList<T>(this ParamAccess context, string key)
            => context.List<GH_Change<T>, IChange<T>>(key);

        /// <summary>
        /// Extension method for ParamAccess to get a list of change accessors
        /// </summary>
        /// <param name="context">The parameter access context</param>
        /// <param name="key">The input key</param>
        /// <returns>A GooListAccessor for the specified change list</returns>
        public static GooListAccessor<GH_Change, IChange> ChangeList(this ParamAccess context, string key)
            => context.List<GH_Change, IChange>(key);
    }
}
