/*
 * Base for packs that wrap another pack: InhibitFace and Height read and write straight through to
 * ChildPack, and Execute only delegates.
 */
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;

namespace RenraNex.Regions.Strategies.Packs.Decorators;

public abstract class PackDecoratorBase : Pack
{
	public IPack ChildPack { get; set; }

	public override bool InhibitFace
	{
		get
		{
			return ChildPack.InhibitFace;
		}
		set
		{
			ChildPack.InhibitFace = value;
		}
	}

	public override double Height
	{
		get
		{
			return ChildPack.Height;
		}
		set
		{
			ChildPack.Height = value;
		}
	}

	public PackDecoratorBase(IPack childPack)
	{
		ChildPack = childPack;
	}

	public override void Execute(PackFace packFace, IRegionBuilder rb)
	{
		ChildPack.Execute(packFace, rb);
	}

	public override void Scale(double factor)
	{
		// If base.Scale changes Height, the override forwards that to the child; restoring the
		// saved height leaves ChildPack.Scale as its only scaling.
		double childHeight = ChildPack.Height;
		base.Scale(factor);
		ChildPack.Height = childHeight;
		ChildPack.Scale(factor);
	}
}
