/*
 * Describes a strategy that runs on one object of type T and returns nothing.
 */
namespace RenraNex.Recipes
{
    public interface IStrategy<T>
    {
        void Execute(T renraNexObject);
    }
}
