using STUDIO.Core.Conditions;
using RenraNex.Members;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.TypeSerialization;

namespace RenraNex.Conditions.MemberTypes
{
	/// <summary>
	/// Passes member types whose runtime type is the given type or derives from it.
	/// </summary>
	public class IsMemberTypeType : Condition<IMemberType>
	{
		/// <summary>
		/// Constructor. Creates from type of a a MemberType derived class.
		/// </summary>
		/// <param name="type"></param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public IsMemberTypeType(Type type)
		{
			if (type == null) throw new ArgumentNullException(nameof(type));
			// Checked once when built, so Check can rely on Type being an IMemberType type;
			// setting Type later skips this check.
			if (!typeof(IMemberType).IsAssignableFrom(type))
				throw new ArgumentException(type.FullName + " must implement IMemberType.", nameof(type));

			Type = type;
		}

		/// <summary>
		/// Checks if the value is assignable to the Type.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override bool Check(IMemberType value)
		{
			// A null member type never passes rather than throwing.
			if (value == null) return false;
			return Type.IsAssignableFrom(value.GetType());
		}

		/// <summary>
		/// Type
		/// </summary>
		[JsonConverter(typeof(TypeJsonConverter))]
		public Type Type { get; set; }
	}
}
