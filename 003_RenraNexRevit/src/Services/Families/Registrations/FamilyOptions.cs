using Autodesk.Revit.DB;
using RenraNex.Members;
using RenraNex.Revit.Services.Utilities;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Registrations
{
    public class FamilyRegistration
    {
        /// <summary>
        /// The key is compared by reference during lookup, not by value.
        /// </summary>
        public FamilyKey Key { get; init; }
        public string FileName { get; init; }
    }

    /// <summary>
    /// This record's value equality is not what lookups use.
    /// </summary>
    public record FamilyKey(string Discipline, string Category);

    public abstract record FamilyRegistrationBase
    {
        public string FileName { get; init; }
    }

    /// <summary>
    /// Associates a concrete domain type with its family file and the factory that builds its
    /// types.
    /// </summary>
    public record FamilyTypeRegistration<TDomain> : FamilyRegistrationBase
    {
        public System.Type ConcreteType { get; init; }
        public IFamilyTypeFactory<TDomain> Factory { get; init; }
    }

    /// <summary>
    /// GetTypeName must be stable for a given domain, because existing types are matched by that
    /// name.
    /// </summary>
    public interface IFamilyTypeFactory<TDomain>
    {
        string GetTypeName(TDomain domain);
        IEnumerable<RevitParameterAssignment> GetParameters(TDomain domain);
    }
}
