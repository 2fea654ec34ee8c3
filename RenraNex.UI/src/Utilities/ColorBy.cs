/*
 * Turns a colouring choice into a rule object and asks that rule for a member's display colour. A
 * new rule is built on every call.
 */
using RenraNex.Members;
using RenraNex.Members.ColorRules;

namespace RenraNex.UI.Utilities
{
	public static class ColorBy
	{
		public enum ColorByOptions
		{
			Member,
			Assembly,
			Structure,
			MemberType,
			Gauge,
			Uniform
		}

		public static System.Drawing.Color GetMemberColor(ColorByOptions colorBySelection, Member member)
		{
			IColorByRule<Member> colorByRule;

			switch (colorBySelection)
			{
				case ColorByOptions.Member:
					colorByRule = new BySelf();
					break;
				case ColorByOptions.Assembly:
					colorByRule = new ByAssembly();
					break;
				case ColorByOptions.Structure:
					colorByRule = new ByStructure();
					break;
				case ColorByOptions.MemberType:
					colorByRule = new ByType();
					break;
				case ColorByOptions.Gauge:
					colorByRule = new ByGauge();
					break;
				case ColorByOptions.Uniform:
					colorByRule = new Uniform();
					break;
				// Reached only by an integer cast to the enum that is outside the six named
				// values. It shares the Uniform rule, so some rule is always chosen.
				default:
					colorByRule = new Uniform();
					break;
			}

			return colorByRule.GetColor(member);
		}
	}
}
