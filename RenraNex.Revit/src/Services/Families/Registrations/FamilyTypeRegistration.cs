using System;

namespace RenraNex.Revit.Services.Families.Registrations;

/// <summary>
/// Registration for framing-style families that represent a domain type.
/// </summary>
public sealed class FamilyTypeRegistration<TDomain> : FamilyRegistrationBase
{
    /// <summary>
    /// ConcreteType is the domain type this family stands for, for example StudMemberType. The
    /// Factory maps instances of that type to a family type name and its parameters.
    /// </summary>
    public Type ConcreteType { get; }
    public IFamilyTypeFactory<TDomain> Factory { get; }

    public FamilyTypeRegistration(
        Type concreteType,
        string fileName,
        IFamilyTypeFactory<TDomain> factory) : base(fileName)
    {
        ConcreteType = concreteType;
        Factory = factory;
    }
}
