/*
 * Maps an HSS member type onto its Revit family type. The type name is the member type's Name.
 * GetParameters yields the Id as a string and width, height and wall thickness as raw values.
 */
using RenraNex.Members;
using RenraNex.Revit.Services.Utilities;
using RenraNex.Systems.HSS.MemberTypes;
using System;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Registrations.MemberTypes;

internal class HssFamilyMapper : IFamilyTypeFactory<IMemberType>
{
    public string GetTypeName(IMemberType memberType)
    {
        return memberType.Name;
    }

    public IEnumerable<RevitParameterAssignment> GetParameters(IMemberType memberType)
    {
        // The method is an iterator, so a non-HSS type throws ArgumentException on first
        // enumeration, not when GetParameters is called.
        if (memberType is not HssMemberType hssType)
            throw new ArgumentException("Member type must be an HSS member type", nameof(memberType));
        
        yield return new RevitParameterAssignment("SF_MemberType_Id", hssType.Id.ToString());
        yield return new RevitParameterAssignment("SF_Width", hssType.Width);
        yield return new RevitParameterAssignment("SF_Height", hssType.Height);
        yield return new RevitParameterAssignment("SF_MaterialThickness", hssType.MaterialThickness);
    }
}
