/*
 * Configures alignment holes for handshake connections that use offset web-hole punches. Only
 * IOffsetWebHolesPunch operation types are allowed, and the option names offered for every member
 * and connection come from the stored list of preferred names.
 */
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Stud.ConnectionTypes.Shared;
using RenraNex.Stud.Operations.Types;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Handshake
{
    [Serializable]
    [JsonDerivedType(typeof(OffsetWebHoleAlignment),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Handshake.OffsetWebHoleAlignment")]
    public class OffsetWebHoleAlignment : AlignmentHolesBase
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        public List<string> PreferredOffsetPunchTypeNames { get; set; }
        public int MaxAlignmentHoleCount { get; set; }

        // Overridden properties

        protected override List<Type> AllowedOperationTypes
        {
            get
            {
                // A new list is built each time the property is read.
                return new List<Type>() { typeof(IOffsetWebHolesPunch) };
            }
        }


        // Constructors

        public OffsetWebHoleAlignment(List<string> preferredOffsetPunchTypeNames, int maxAlignmentHoleCount)
        {
            PreferredOffsetPunchTypeNames = preferredOffsetPunchTypeNames;
            MaxAlignmentHoleCount = maxAlignmentHoleCount;
        }


        // Methods

        protected override List<string> GetPunchOptionNames(Member member, Connection connection)
        {
            // Returns the stored list itself and not a copy, so a caller that changes it also
            // changes this detail's setting.
            return PreferredOffsetPunchTypeNames;
        }
    }
}
