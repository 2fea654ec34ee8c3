/*
 * Supplies the Revit type name and parameter values for stud member types. The name is the member
 * type's Name, and the parameters carry its id, dimensions and section plus one visibility flag
 * per section.
 */
using RenraNex.Members;
using RenraNex.Revit.Services.Families.Registrations;
using RenraNex.Revit.Services.Utilities;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Registrations.MemberTypes
{
    public class StudFamilyMapper : IFamilyTypeFactory<IMemberType>
    {
        /// <summary>
        /// RevitFamilyService looks up existing types by this name. Member types with the same Name
        /// therefore resolve to one existing Revit type when their own Id is not yet cached.
        /// </summary>
        public string GetTypeName(IMemberType memberType)
            => memberType.Name;

        public IEnumerable<RevitParameterAssignment> GetParameters(IMemberType memberType)
        {
            // GetParameters is an iterator, so this exception is thrown when the result is first
            // enumerated, not when the method is called.
            if (memberType is not StudMemberType studType)
                throw new ArgumentException("Member type must be a stud member type", nameof(memberType));

            // Map StudMemberType properties to family parameters
            yield return new RevitParameterAssignment("SF_MemberType_Id", studType.Id.ToString());
            yield return new RevitParameterAssignment("SF_Width", studType.Width);
            yield return new RevitParameterAssignment("SF_Height", studType.Height);
            yield return new RevitParameterAssignment("SF_Section", studType.Section.ToString());
            yield return new RevitParameterAssignment("SF_MaterialThickness", studType.MaterialThickness);
            yield return new RevitParameterAssignment("SF_LipLength", studType.LipWidth);

            // For a C, U or R section, exactly one of the three visibility flags is 1. Any other
            // section yields no visibility assignments.
            if (studType.Section == StudSection.C)
            {
                yield return new RevitParameterAssignment("SF_C_Visible", 1);
                yield return new RevitParameterAssignment("SF_U_Visible", 0);
                yield return new RevitParameterAssignment("SF_R_Visible", 0);
            }
            else if (studType.Section == StudSection.U)
            {
                yield return new RevitParameterAssignment("SF_C_Visible", 0);
                yield return new RevitParameterAssignment("SF_U_Visible", 1);
                yield return new RevitParameterAssignment("SF_R_Visible", 0);
            }
            else if (studType.Section == StudSection.R)
            {
                yield return new RevitParameterAssignment("SF_C_Visible", 0);
                yield return new RevitParameterAssignment("SF_U_Visible", 0);
                yield return new RevitParameterAssignment("SF_R_Visible", 1);
            }
        }
    }
}
