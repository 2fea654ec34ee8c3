// Another discriminator a class is known by in JSON (e.g. its name before a rename). The Preferred alias is written.
namespace STUDIO.Core.Serialization.Discriminated
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class JsonTypeAliasAttribute : Attribute
    {
        public string Alias { get; }
        public bool Preferred { get; set; }
        public JsonTypeAliasAttribute(string alias) { Alias = alias; }
    }
}
