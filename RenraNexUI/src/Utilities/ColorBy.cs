/*
 * Picks a display color for a member according to the chosen option: its own color, its
 * assembly's, its member type's, its structure's, or a fixed gray. Only red, green and blue are
 * copied, so every result is fully opaque.
 */
using RenraNex.Projects;
using System.Linq;

namespace RenraNexUI.Utilities
{
    public static class ColorBy
    {
        public enum ColorByOptions
        {
            Member,
            Assembly,
            Structure,
            MemberType,
            Uniform
        }

        public static System.Drawing.Color GetMemberColor(ColorByOptions colorBySelection, RenraNex.Members.Member member)
        {
            switch (colorBySelection)
            {
                case ColorByOptions.Member:
                    return System.Drawing.Color.FromArgb(member.Color.R, member.Color.G, member.Color.B);
                    
                case ColorByOptions.Assembly:
                    // Finds the member's assembly in its structure by AssemblyId; First throws
                    // when no assembly has that id.
                    var memberAssembly = member.Structure.Assemblies.First(a => a.Id == member.AssemblyId);
                    return System.Drawing.Color.FromArgb(memberAssembly.Color.R, memberAssembly.Color.G, memberAssembly.Color.B);
                    
                case ColorByOptions.MemberType:
                    return System.Drawing.Color.FromArgb(member.MemberType.Color.R, member.MemberType.Color.G, member.MemberType.Color.B);
                    
                case ColorByOptions.Structure:
                    var memberStructure = member.Structure;
                    return System.Drawing.Color.FromArgb(memberStructure.Color.R, memberStructure.Color.G, memberStructure.Color.B);
                    
                case ColorByOptions.Uniform:
                    return System.Drawing.Color.FromArgb(143, 143, 143);

                default:
                    // Reached only for values outside the declared options, which then show as
                    // yellow.
                    return System.Drawing.Color.FromArgb(255, 255, 0);
            }
        }
    }
    
}
