using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed.Utilities;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    /// <summary>
    /// State and operations for list inputs. _hasList == true implies _list is not null and not
    /// empty.
    /// </summary>
    public abstract class ListAccessorBase<TValue, TSelf> : AccessorBase<TValue, TSelf>, IListAccessor<TValue>
        where TSelf : ListAccessorBase<TValue, TSelf>
    {
        protected bool _hasList;
        protected List<TValue>? _list;

        /// <summary>
        /// The Count check is redundant given the invariant, but it keeps HasValue correct if a
        /// subclass sets _hasList loosely.
        /// </summary>
        public override bool HasValue => _hasList && _list!.Count > 0;
        public override int Count => _hasList ? _list!.Count : 0;

        protected ListAccessorBase(string key, ParamAccess access) : base(key, access) { }

        // List validation methods

        /// <summary>
        /// Requires all values in the list to match a condition
        /// </summary>
        public TSelf RequireAll(Func<TValue, bool> predicate, string? message = null)
        {
            // All and Any are skipped on an empty or missing list. So RequireAll passes vacuously
            // and RequireAny does not fire. Combine them with Require or MinCount.
            if (_hasList && !_list!.All(predicate))
                Error(message ?? $"Input '{_key}' contains invalid items");
            return (TSelf)this;
        }

        /// <summary>
        /// Requires at least one value in the list to match a condition
        /// </summary>
        public TSelf RequireAny(Func<TValue, bool> predicate, string? message = null)
        {
            if (_hasList && !_list!.Any(predicate))
                Error(message ?? $"Input '{_key}' has no matching items");
            return (TSelf)this;
        }

        /// <summary>
        /// Requires minimum count of values
        /// </summary>
        public TSelf MinCount(int min)
        {
            // Unlike the predicate checks, the count checks run even with no data. MinCount(1) on
            // an empty input reports "requires at least 1 items (got 0)".
            if (Count < min)
                Error($"Input '{_key}' requires at least {min} items (got {Count})");
            return (TSelf)this;
        }

        /// <summary>
        /// Requires maximum count of values
        /// </summary>
        public TSelf MaxCount(int max)
        {
            if (Count > max)
                Error($"Input '{_key}' cannot have more than {max} items (got {Count})");
            return (TSelf)this;
        }

        /// <summary>
        /// Warns if not all values match condition
        /// </summary>
        public TSelf PreferAll(Func<TValue, bool> predicate, string? message = null)
        {
            if (_hasList && !_list!.All(predicate))
                Warn(message ?? $"Input '{_key}' contains items that may have issues");
            return (TSelf)this;
        }

        // Terminal operations

        /// <summary>
        /// Gets all values as a list, optionally throwing if none exist
        /// </summary>
        public List<TValue> Get(bool throws = false)
        {
            if (!_hasList || _list!.Count == 0)
            {
                Error($"Input '{_key}' has no data");

                if (throws)
                    throw new Utilities.InputValidationException(_key);
            }

            // This can return the internal list. With no data, it returns a new empty list.
            return _list ?? new List<TValue>();
        }

        /// <summary>
        /// Gets the first value, or throws
        /// </summary>
        public TValue? First(bool throws = false)
        {
            if (!_hasList || _list!.Count == 0)
            {
                Error($"Input '{_key}' has no data");

                if (throws)
                    throw new Utilities.InputValidationException(_key);

                return default;
            }

            return _list[0];
        }

        /// <summary>
        /// Returns all values or empty list
        /// </summary>
        public List<TValue> OrEmpty()
        {
            if (!_hasList)
                return new List<TValue>();

            // Returns the internal list, not a copy.
            return _list!;
        }

        /// <summary>
        /// Returns all values or provided default
        /// </summary>
        public List<TValue> Or(List<TValue> defaultValues)
        {
            // The supplied default is returned by reference and is not copied.
            if (!_hasList || _list!.Count <= 0)
                return defaultValues;

            return _list!;
        }

        /// <summary>
        /// Gets the first value or provided default
        /// </summary>
        public TValue? FirstOr(TValue? defaultValue)
        {
            if (!_hasList || _list!.Count <= 0)
                return defaultValue;

            return _list[0];
        }

        /// <summary>
        /// Tries to get all values
        /// </summary>
        public bool TryGet([NotNullWhen(true)] out List<TValue>? values)
        {
            // values is assigned even on failure. It may then be null, or the underlying list.
            values = _list;
            return _hasList && _list!.Count > 0;
        }

        /// <summary>
        /// Executes an action for each value in the list
        /// </summary>
        public TSelf ThenEach(Action<TValue> action)
        {
            if (_hasList)
            {
                foreach (var value in _list!)
                    action(value);
            }
            return (TSelf)this;
        }
    }
}
