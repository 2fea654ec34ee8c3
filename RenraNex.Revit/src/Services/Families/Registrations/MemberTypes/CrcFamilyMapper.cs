/*
 * Maps a CRC member type onto its Revit family type. The type name is the member type's Name.
 * GetParameters yields the Id as a string and width, height and material thickness as raw values.
 */
using RenraNex.Members;
using RenraNex.Revit.Services.Utilities;
using RenraNex.Systems.CRC.MemberTypes;
using System;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Registrations.MemberTypes;

internal class CrcFamilyMapper : IFamilyTypeFactory<IMemberType>
{
    public string GetTypeName(IMemberType memberType)
    {
        return memberType.Name;
    }

    public IEnumerable<RevitParameterAssignment> GetParameters(IMemberType memberType)
    {
        // The method is an iterator, so a non-CRC type throws ArgumentException only when
        // enumeration starts, not when it is called.
        if (memberType is not CrcMemberType crcType)
            throw new ArgumentException("Member type must be a CRC member type", nameof(memberType));
        
        yield return new RevitParameterAssignment("SF_MemberType_Id", crcType.Id.ToString());
        yield return new RevitParameterAssignment("SF_Width", crcType.Width);
        yield return new RevitParameterAssignment("SF_Height", crcType.Height);
        yield return new RevitParameterAssignment("SF_MaterialThickness", crcType.MaterialThickness);
    }
}
