namespace RenraNex.Commands;

/// <summary>
/// Represents a contract for applying a change operation to an object.
/// This interface provides a method to apply modifications or updates
/// to the state or properties of an object.
/// </summary>
public interface IChange
{
    /// <summary>
    /// Applies a specified change to the given object by modifying its state or properties.
    /// </summary>
    /// <param name="value">
    /// An instance of the target object to which the change will be applied.
    /// It is modified in place, representing the new state after the operation.
    /// </param>
    void Apply(object value);
}

/// <summary>
/// Defines a contract for applying changes to a specific type of object.
/// </summary>
/// <typeparam name="T">Specifies the type of object the change applies to.</typeparam>
public interface IChange<in T> : IChange
{
    /// <summary>
    /// Applies a change to the specified value of the type specified by the implementing interface.
    /// </summary>
    /// <param name="value">The object to which the change will be applied.</param>
    void Apply(T value);
}
