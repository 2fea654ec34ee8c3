using System.Diagnostics.CodeAnalysis;

namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Interface for all list accessors.
/// Allows generic extension methods to accept any list accessor type.
/// </summary>
internal interface IListAccessor<TValue> : IAccessor
{
    List<TValue> Get(bool throws = false);
    TValue First(bool throws = false);
    List<TValue> OrEmpty();
    List<TValue> Or(List<TValue> defaultValues);
    TValue FirstOr(TValue defaultValue);
    bool TryGet([NotNullWhen(true)] out List<TValue>? values);
}

/// <summary>
/// Shared validation methods for list accessors (ListOf and GooListOf).
/// Subclasses add type-specific behavior (e.g. Goo access in GooListAccessor).
/// </summary>
public abstract class ListAccessorBase<TValue, TSelf> : AccessorBase<TValue, TSelf>, IListAccessor<TValue>, IAccessor
    where TSelf : ListAccessorBase<TValue, TSelf>
{
    protected bool _hasList;
    protected List<TValue>? _list;

    /// <summary>Whether any data was retrieved.</summary>
    public override bool HasValue => _hasList && _list!.Count > 0;

    /// <summary>Number of items.</summary>
    public override int Count => _hasList ? _list!.Count : 0;

    protected ListAccessorBase(string key, ParamAccess access) : base(key, access)
    {
    }

    // ═══════════════════════════════════════════════════════════════
    // GENERIC VALIDATIONS (shared by ListOf and GooListOf via inheritance)
    // ═══════════════════════════════════════════════════════════════

    /// <summary>Requires all items to satisfy a condition.</summary>
    public TSelf RequireAll(Func<TValue, bool> predicate, string? message = null)
    {
        if (_hasList && !_list!.All(predicate))
            Error(message ?? $"Input '{_key}' contains invalid items");
        return (TSelf)this;
    }

    /// <summary>Requires any item to satisfy a condition.</summary>
    public TSelf RequireAny(Func<TValue, bool> predicate, string? message = null)
    {
        if (_hasList && !_list!.Any(predicate))
            Error(message ?? $"Input '{_key}' has no matching items");
        return (TSelf)this;
    }

    /// <summary>Requires minimum item count.</summary>
    public TSelf MinCount(int min)
    {
        // A missing input has Count 0, so MinCount(1) also acts as a presence check.
        if (Count < min)
            Error($"Input '{_key}' requires at least {min} items (got {Count})");
        return (TSelf)this;
    }

    /// <summary>Requires maximum item count.</summary>
    public TSelf MaxCount(int max)
    {
        if (Count > max)
            Error($"Input '{_key}' cannot have more than {max} items (got {Count})");
        return (TSelf)this;
    }

    /// <summary>Warns if not all items satisfy a condition.</summary>
    public TSelf PreferAll(Func<TValue, bool> predicate, string? message = null)
    {
        if (_hasList && !_list!.All(predicate))
            Warn(message ?? $"Input '{_key}' contains items that may have issues");
        return (TSelf)this;
    }

    // ═══════════════════════════════════════════════════════════════
    // ACCESS METHODS (plain values only — subclasses add Goo access)
    // ═══════════════════════════════════════════════════════════════

    /// <summary>Gets the list (error added if missing, or throws if <paramref name="throws"/> is true).</summary>
    public List<TValue> Get(bool throws = false)
    {
        // Adds an error without throwing unless throws is true; in that case the result may be an
        // empty list.
        if (!_hasList || _list!.Count == 0)
        {
            Error($"Input '{_key}' has no data");
            if (throws) throw new Utilities.InputValidationException(_key);
        }
        return _list ?? new List<TValue>();
    }

    /// <summary>Gets the first item (or <c>default</c> + error added if missing, or throws if <paramref name="throws"/> is true).</summary>
    public TValue? First(bool throws = false)
    {
        if (!_hasList || _list!.Count == 0)
        {
            Error($"Input '{_key}' has no data");
            if (throws) throw new Utilities.InputValidationException(_key);
            return default;
        }
        return _list![0];
    }

    /// <summary>Gets the list or empty list.</summary>
    public List<TValue> OrEmpty()
    {
        // Returns the accessor's own list, so changes made to it show up in later calls.
        if (!_hasList) return new List<TValue>();
        return _list!;
    }

    /// <summary>Gets the list or a default.</summary>
    public List<TValue> Or(List<TValue> defaultValues) => (_hasList && _list!.Count > 0) ? _list! : defaultValues;

    /// <summary>Gets the first item or a default.</summary>
    public TValue? FirstOr(TValue defaultValue) => (_hasList && _list!.Count > 0) ? _list![0] : defaultValue;

    /// <summary>Attempts to get the list.</summary>
    public bool TryGet([NotNullWhen(true)] out List<TValue>? values)
    {
        // values is null when nothing was read, even though the method returns false.
        values = _list;
        return _hasList && _list!.Count > 0;
    }

    /// <summary>Iterates over all items with an action.</summary>
    public TSelf ThenEach(Action<TValue> action)
    {
        if (_hasList) foreach (var item in _list!) action(item);
        return (TSelf)this;
    }
}
