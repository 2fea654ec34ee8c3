/*
 * Names an assembly's members by putting each member into the first group whose condition it
 * meets, then letting each group number its own members. Groups are checked in list order, so
 * earlier groups take precedence.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Assemblies;

namespace RenraNex.Members.Helpers.Naming
{
    public class MemberNamingScheme
    {
        #region Properties

        public List<MemberNamingSchemeGroup> Groups { get; set; }

        #endregion

        #region Constructors

        public MemberNamingScheme(IEnumerable<MemberNamingSchemeGroup> groups)
        {
            Groups = groups.ToList();
        }
        
        #endregion

        #region Methods

        public void Apply(IAssembly assembly)
        {
            var members = assembly.GetMembers();

            var groupedMembers = new Dictionary<MemberNamingSchemeGroup, List<Member>>();
            foreach (var group in Groups)
            {
                // Seeding every group first lets the lookup below index directly; a group that
                // matches nothing gets an empty list.
                groupedMembers.Add(group,new List<Member>());
            }

            foreach (var member in members)
            {
                foreach (var group in Groups)
                {
                    if (!group.Condition.Check(member)) { continue; }
                    
                    groupedMembers[group].Add(member);
                    // Stopping at the first match means one group names each member; members
                    // matching no group keep their names.
                    break;
                }
            }
            
            foreach (var grouping in groupedMembers)
            {
                grouping.Key.ApplyNames(grouping.Value);
            }
        }

        #endregion
    }
}
