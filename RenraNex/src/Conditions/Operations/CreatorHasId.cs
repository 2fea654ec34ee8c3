using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Operations;

namespace RenraNex.Conditions.Operations
{
	/// <summary>
	/// Condition that checks if an operation's creator is in the set Ids
	/// </summary>
	[Serializable]
	public class CreatorHasId : Condition<IOperation>
	{
		/// <summary>
		/// Creates a CreatorHasId with the given IDs collection
		/// </summary>
		/// <param name="ids"></param>
		public CreatorHasId(List<Guid> ids)
		{
			Ids = ids;
		}

		/// <summary>
		/// Checks if the operation's creator is in the collection Ids
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override bool Check(IOperation value)
		{
			// An empty Ids list never matches.
			return Ids.Contains(value.Creator);
		}

		/// <summary>
		/// Collection of Ids that will be checked
		/// </summary>
		public List<Guid> Ids { get; set; }
	}
}
