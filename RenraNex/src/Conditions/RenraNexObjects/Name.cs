/*
 * Matches an object's Name against a list of patterns and accepts when any one matches. A pattern
 * containing '*' is a wildcard in which each star stands for any run of characters, including
 * none. Any other pattern must equal the whole name under ordinal comparison, with case ignored
 * unless CaseSensitive is set.
 */
using STUDIO.Core.Conditions;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Conditions.RenraNexObjects
{
	[Serializable]
	public class Name : Condition<IRenraNexObject>
	{
		public List<string> Patterns { get; set; }

		public bool CaseSensitive { get; set; }

		public Name(List<string> patterns, bool caseSensitive)
		{
			Patterns = patterns;
			CaseSensitive = caseSensitive;
		}

		public override bool Check(IRenraNexObject value)
		{
			return Patterns.Any(pattern =>
			{
				if (pattern.Contains("*"))
					return WildcardMatch(value.Name, pattern, CaseSensitive);
				
				return string.Equals(value.Name, pattern, CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
			});
		}

		/// <summary>
		/// Walks the text and the pattern side by side. At a star it saves the star's place and the
		/// current text position. On a mismatch it lets the star swallow one more character and
		/// retries, so "a*c" against "abc" first fails on 'b' and then matches once the star has
		/// taken it.
		/// </summary>
		private bool WildcardMatch(string text, string pattern, bool caseSensitive)
		{
			if (!caseSensitive)
			{
				text = text.ToLowerInvariant();
				pattern = pattern.ToLowerInvariant();
			}
			int textPointer = 0, patternPointer = 0;
			int startPosition = -1, textPosition = 0;

			while (textPointer < text.Length)
			{
				if (patternPointer < pattern.Length &&
					(pattern[patternPointer] == text[textPointer] || pattern[patternPointer] == '*'))
				{
					if (pattern[patternPointer] == '*')
					{
						startPosition = patternPointer;
						textPosition = textPointer;
						patternPointer++;
					}
					else
					{
						textPointer++;
						patternPointer++;
					}
				}
				else if (startPosition != -1)
				{
					patternPointer = startPosition + 1;
					textPosition++;
					textPointer = textPosition;
				}
				else
				{
					return false;
				}
			}
			while (patternPointer < pattern.Length && pattern[patternPointer] == '*') patternPointer++;

			// The pattern must be used up by the end. Text "a" against pattern "ab" leaves the
			// loop with one pattern character left and fails here.
			return patternPointer == pattern.Length;
		}
	}
}
