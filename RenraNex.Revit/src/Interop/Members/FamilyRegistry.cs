/*
 * Maps a member type to its Revit family type by picking the generator that fits its runtime class
 * and running it through context.RunAndCommit, which supplies the result.
 */
using Autodesk.Revit.DB;
using RenraNex.Members;
using RenraNex.Revit.Interop.Members;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.CRC.MemberTypes;
using RenraNex.Systems.HSS.MemberTypes;
using STUDIO.Revit.Transactions;
using System;
using System.Collections.Generic;

namespace RenraNex.Revit.Interop.Members
{
    public class FamilyRegistry : IFamilyRegistry
    {
        private Dictionary<Guid, FamilySymbol> _familyCache = new Dictionary<Guid, FamilySymbol>();

        public FamilySymbol GetFamilySymbol(IMemberType memberType, IActionContext context)
        {
            // A null member type matches no pattern and reaches the default arm. There, ?. leaves
            // the type name empty instead of throwing a NullReferenceException.
            return memberType switch
            {
                StudMemberType studMemberType => context.RunAndCommit(new StudFamilyGenerator(studMemberType)),
                CrcMemberType crcMemberType => context.RunAndCommit(new CrcFamilyGenerator(crcMemberType)),
                HssMemberType hssMemberType => context.RunAndCommit(new HssFamilyGenerator(hssMemberType)),
                _ => throw new NotSupportedException("Unsupported member type: " + memberType?.GetType().Name)
            };
        }
    }
}
