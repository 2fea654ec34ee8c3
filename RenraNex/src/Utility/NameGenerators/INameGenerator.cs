/*
 * Contract for producing sequential or indexed names with a prefix.
 */
namespace RenraNex.Utility.NameGenerators
{
    public interface INameGenerator
    {
        string Next();
        string GetName(int i);
        void Reset();
        string Prefix { get; set; }
    }
}
