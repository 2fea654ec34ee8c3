using System;
using System.Diagnostics.CodeAnalysis;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    /// <summary>
    /// Minimal shape shared by item and list accessors.
    /// </summary>
    public interface IAccessor
    {
        /// <summary>
        /// Whether the input has any data
        /// </summary>
        bool HasValue { get; }

        /// <summary>
        /// Number of items
        /// </summary>
        int Count { get; }
    }

    /// <summary>
    /// Read-only contract for single-value inputs. Validation chaining lives in ItemAccessorBase,
    /// not here.
    /// </summary>
    public interface IItemAccessor<TValue> : IAccessor
    {
        /// <summary>
        /// Gets the value, optionally throwing if not available
        /// </summary>
        TValue? Get(bool throws = false);

        /// <summary>
        /// Gets the value, or a default if not available
        /// </summary>
        TValue? Or(TValue? defaultValue);

        /// <summary>
        /// Gets the value, or creates one using the provided factory
        /// </summary>
        TValue OrNew(Func<TValue> factory);

        /// <summary>
        /// Tries to get the value
        /// </summary>
        bool TryGet([NotNullWhen(true)] out TValue? value);
    }
}
