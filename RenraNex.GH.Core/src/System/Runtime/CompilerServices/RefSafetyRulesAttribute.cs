/*
 * Declares a module-level attribute that can be applied only once and is not inherited. It stores
 * the integer Version passed to its constructor.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module,
                    AllowMultiple = false,
                    Inherited = false)]
    sealed class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int Version)
        {
            this.Version = Version;
        }
        public int Version { get; }
    }
}
