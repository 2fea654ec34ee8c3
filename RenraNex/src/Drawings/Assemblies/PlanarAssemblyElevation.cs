/*
 * Produces an elevation drawing of a planar assembly, viewed in the assembly's own plane. It
 * combines the member and connection drawing generators into one AssemblyDrawingGenerator.
 */
using STUDIO.Core.Drawings;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Drawings.Assemblies
{
    public class PlanarAssemblyElevation
    {
        public List<IDrawingGenerator<Member>> MemberGenerators { get; set; }
        public List<IDrawingGenerator<Connection>> ConnectionGenerators { get; set; }

        public PlanarAssemblyElevation(List<IDrawingGenerator<Member>> memberGenerators, List<IDrawingGenerator<Connection>> connectionGenerators)
        {
            this.MemberGenerators = memberGenerators;
            this.ConnectionGenerators = connectionGenerators;
        }

        public STUDIO.Core.Drawings.Drawing Generate(IPlanarAssembly assembly)
        {
            ViewSettings view = new ViewSettings(assembly.Plane);
            // ToList passes copies of the lists, so changes made later to the property lists do
            // not affect this drawing.
            var memberElevation = new AssemblyDrawingGenerator(MemberGenerators.ToList(), ConnectionGenerators.ToList());
            return STUDIO.Core.Drawings.Drawing.Create(assembly, [memberElevation], view);
        }
    }
}
