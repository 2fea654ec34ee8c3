using System;
using System.Diagnostics.CodeAnalysis;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    /// <summary>
    /// State and operations for single items. _hasValue == true implies _value is not null, because
    /// every Retrieve sets the flag only after a null check.
    /// </summary>
    public abstract class ItemAccessorBase<TValue, TSelf> : AccessorBase<TValue, TSelf>, IItemAccessor<TValue>
        where TSelf : ItemAccessorBase<TValue, TSelf>
    {
        protected bool _hasValue;
        protected TValue? _value;

        public override bool HasValue => _hasValue;
        /// <summary>
        /// Count is always 0 or 1, so list-style checks can be applied uniformly.
        /// </summary>
        public override int Count => _hasValue ? 1 : 0;

        protected ItemAccessorBase(string key, ParamAccess access) : base(key, access) { }

        // Single item validation methods

        /// <summary>
        /// Validates that the value matches a condition
        /// </summary>
        public TSelf Require(Func<TValue, bool> predicate, string? message = null)
        {
            // Predicates run only when a value exists. An absent value passes validation, so pair
            // this with Require() when the value must be present.
            if (_hasValue && !predicate(_value!))
                Error(message ?? $"Input '{_key}' failed validation");
            return (TSelf)this;
        }

        /// <summary>
        /// Validates that the value is preferred (warning)
        /// </summary>
        public TSelf Prefer(Func<TValue, bool> predicate, string? message = null)
        {
            if (_hasValue && !predicate(_value!))
                Warn(message ?? $"Input '{_key}' may have an issue");
            return (TSelf)this;
        }

        // Terminal operations

        /// <summary>
        /// Gets the value, optionally throwing if not available
        /// </summary>
        public TValue Get(bool throws = false)
        {
            if (!_hasValue)
            {
                Error($"Input '{_key}' has no data");

                if (throws)
                    throw new Utilities.InputValidationException(_key);
            }

            // With no data and throws == false, this returns default(TValue) after logging the
            // error.
            return _value;
        }

        /// <summary>
        /// Gets the value, or a default if not available
        /// </summary>
        public TValue? Or(TValue? defaultValue)
            => _hasValue ? _value : defaultValue;

        /// <summary>
        /// Gets the value, or creates one using the provided factory
        /// </summary>
        public TValue OrNew(Func<TValue> factory)
            => _hasValue ? _value! : factory();

        /// <summary>
        /// Tries to get the value
        /// </summary>
        /// <param name="value">The retrieved value, if successful</param>
        /// <returns>True if value was retrieved, false otherwise</returns>
        public bool TryGet([NotNullWhen(true)] out TValue? value)
        {
            if (_hasValue)
            {
                value = _value!;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// Executes an action if the value exists
        /// </summary>
        public TSelf Then(Action<TValue> action)
        {
            if (_hasValue)
                action(_value!);
            return (TSelf)this;
        }

        /// <summary>
        /// Transforms the value if it exists
        /// </summary>
        public TResult? Then<TResult>(Func<TValue, TResult> func, TResult? defaultValue = default)
            => _hasValue ? func(_value!) : defaultValue;
    }
}
