namespace RenraNex.Commands;

/// <summary>
/// Represents a change that operates on a specific type of object.
/// Inherits from the generic IChange interface specialized for the specified type.
/// </summary>
/// <typeparam name="T">
/// The type of object on which the change is to operate.
/// </typeparam>
public abstract class Change<T> : IChange<T>, IChange
{

    /// <summary>
    /// Applies changes to the specified value by modifying its state or properties.
    /// </summary>
    /// <param name="value">
    /// The object to apply changes to. This instance is modified as a result of the operation, representing updated states.
    /// </param>
    public abstract void Apply(T value);

    /// <summary>
    /// Applies changes to the specified object value.
    /// </summary>
    /// <param name="value">
    /// The object on which to apply the change. This object is expected to be of the type specified by the implementation of the interface.
    /// </param>
    public void Apply(object value)
    {
        // Values not of type T are silently ignored, with no exception thrown.
        if (value is not T @object) return;
        Apply(@object);
    }
}
