/*
 * Lets a registration name the Revit type for a domain object and list the parameter values to
 * write on that type.
 */
using Autodesk.Revit.DB;
using RenraNex.Members;
using RenraNex.Revit.Services.Utilities;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Registrations
{
    public interface IFamilyTypeFactory<TDomain>
    {
        string GetTypeName(TDomain domain);
        IEnumerable<RevitParameterAssignment> GetParameters(TDomain domain);
    }
}
