using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace STUDIO.GH.Components.Keyed.Accessors
{
    /// <summary>
    /// Read-only contract for list inputs. It is internal, so it is not part of the public surface
    /// of the plug-in.
    /// </summary>
    internal interface IListAccessor<TValue> : IAccessor
    {
        /// <summary>
        /// Gets all values as a list, optionally throwing if none exist
        /// </summary>
        List<TValue> Get(bool throws = false);

        /// <summary>
        /// Gets the first value, or default/throws if none exist
        /// </summary>
        TValue? First(bool throws = false);

        /// <summary>
        /// Returns all values or empty list
        /// </summary>
        List<TValue> OrEmpty();

        /// <summary>
        /// Returns all values or provided default
        /// </summary>
        List<TValue> Or(List<TValue> defaultValues);

        /// <summary>
        /// Gets the first value or provided default
        /// </summary>
        TValue? FirstOr(TValue? defaultValue);

        /// <summary>
        /// Tries to get all values
        /// </summary>
        bool TryGet([NotNullWhen(true)] out List<TValue>? values);
    }
}
