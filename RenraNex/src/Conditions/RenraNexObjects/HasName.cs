using RenraNex.Projects;
using STUDIO.Core.Conditions;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.RenraNexObjects
{
	/// <summary>
	/// A <see cref="Condition{T}"/> that checks whether an <see cref="IRenraNexObject"/> has a matching Name.
	/// </summary>
	/// <seealso cref="Condition{T}" />
	[JsonDerivedType(typeof(HasName), "RenraNex.Conditions.RenraNexObjects.HasName")]
	public class HasName : Condition<IRenraNexObject>
	{
		/// <summary>
		/// Gets the name to match.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name { get; set; }

		/// <summary>
		/// Gets a value describing whether the <see cref="Name"/> is case sensitive.
		/// </summary>
		/// <value>
		/// <c>true</c> if casing matters; otherwise <c>false</c>.
		/// </value>
		public bool CaseSensitive { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="HasName"/> class.
		/// </summary>
		/// <param name="name">The name to match.</param>
		/// <param name="caseSensitive">A value describing whether the <paramref name="name"/> is case sensitive.</param>
		public HasName(string name, bool caseSensitive) 
		{ 
			this.Name = name;
			this.CaseSensitive = caseSensitive;
		}

		/// <summary>Determines whether the specified <paramref name="value"/> is valid.</summary>
		/// <param name="value">The value.</param>
		/// <returns>A value indicating whether the specified value is valid.</returns>
		public override bool Check(IRenraNexObject value)
		{
            // Case-sensitive matching uses string.Equals on the object's name, which compares
            // ordinally.
            if (CaseSensitive)
            {
                return value.Name.Equals(this.Name);

            }
            else
            {
                // Case-insensitive matching uses an ordinal comparison, which is independent of
                // culture.
                return value.Name.Equals(this.Name, StringComparison.OrdinalIgnoreCase);
            }
		}
	}
}
