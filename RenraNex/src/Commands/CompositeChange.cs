using STUDIO.Core.Reflection;

namespace RenraNex.Commands;

/// <summary>
/// Represents a composite change that applies multiple changes within a single operation.
/// Implements the Composite design pattern to allow for grouping of changes.
/// </summary>
/// <typeparam name="T">The type of object on which the changes are to be applied.</typeparam>
public class CompositeChange<T> : Change<T>, IChange<T>
{
    /// <summary>
    /// Changes run in list order, each seeing the results of the ones before.
    /// </summary>
    public List<IChange<T>> Changes { get; set; } = new();

    public CompositeChange()
    {
    }
    
    public CompositeChange(IEnumerable<IChange<T>> changes)
    {
        Changes.AddRange(changes);
    }

    public override void Apply(T value)
    {
        foreach (var change in Changes)
            change.Apply(value);
    }
}

public static class CompositeChangeFactory
{
    private static readonly Type OpenTyoe = typeof(IChange<>);

    /// <summary>
    /// Builds a typed composite from untyped changes. An empty or null input yields NoChange.
    /// </summary>
    public static IChange Create(IEnumerable<IChange> changes)
    {
        var list = changes?.ToList() ?? [];
        if (list.Count == 0) return new NoChange();
        
        // Infer T from any object that itself implements IChange<T>
        var t = GenericFactory.FindMostDerivedInputType(list.Cast<object>(), OpenTyoe);
        
        // Project list to List<IChange<T>>
        var typedList = GenericFactory.GetAssignableList(list.Cast<object>(), OpenTyoe, t);
        
        // Close the right types and construct
        var listType = typeof(List<>).MakeGenericType(OpenTyoe.MakeGenericType(t));
        
        // The constructor that takes a List<IChange<T>> is chosen, so the list type must match
        // exactly.
        var composite = GenericFactory.NewClosed(
            typeof(CompositeChange<>), 
            [t], 
            [listType], 
            typedList
        );

        return (IChange)composite;
    }
}
