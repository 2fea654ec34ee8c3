/*
 * Passes Apply straight to the replaceable Child change, so subclasses can override Apply to wrap
 * or gate that call.
 */
namespace RenraNex.Commands;

public class ChangeDecoratorBase<T> : Change<T>, IChange<T>
{
    public IChange<T> Child { get; set; }

    public ChangeDecoratorBase(IChange<T> child)
    {
        Child = child;
    }

    public override void Apply(T value)
    {
        Child.Apply(value);
    }
}
