/*
 * Passes members whose member type object is an instance of the configured Type, or of a type that
 * derives from it or implements it.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Serialization.TypeSerialization;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    [Serializable]
    public class IsOfMemberType : Condition<Member>
    {
        /// <summary>
        /// TypeJsonConverter lets the Type itself be written to and read from JSON.
        /// </summary>
        [JsonConverter(typeof(TypeJsonConverter))]
        public Type Type { get; set; }

        public IsOfMemberType(Type type)
        {
            Type = type;
        }

        public override bool Check(Member value)
        {
            Type? memberType = value.MemberType?.GetType();
            // Members without a member type fail here instead of throwing.
            if (memberType is null)
                return false;

            return Type.IsAssignableFrom(memberType);
        }
    }
}
