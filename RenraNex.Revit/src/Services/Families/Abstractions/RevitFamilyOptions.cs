/*
 * Collects the search folders, family registrations and typed family registrations that the
 * resolver and the family service read through IOptions. Each Add method appends and returns the
 * same instance, so calls can be chained.
 */
using RenraNex.Revit.Services.Families.Registrations;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Abstractions
{
    public class RevitFamilyOptions
    {
        public List<string> SearchPaths { get; } = [];
        public List<FamilyRegistration> Families { get; } = [];
        public List<FamilyRegistrationBase> TypeFamilies { get; } = [];

        public RevitFamilyOptions AddSearchPath(string path)
        {
            SearchPaths.Add(path);
            return this;
        }

        public RevitFamilyOptions AddFamily(FamilyRegistration reg)
        {
            Families.Add(reg);
            return this;
        }

        public RevitFamilyOptions AddFamilyType<TDomain>(FamilyTypeRegistration<TDomain> reg)
        {
            TypeFamilies.Add(reg);
            return this;
        }
    }
}
