/*
 * Lists four section kinds, C, U, R and Chissel, with C as zero.
 */
using STUDIO.Core.Geometry.Units;
using RenraNex.Members;
using RenraNex.Operations;

namespace RenraNex.Stud.MemberTypes
{
    public enum StudSection
    {
        C,
        U,
        R,
        Chissel
    }
}
