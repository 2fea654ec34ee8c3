/*
 * Wraps an IDimGenerator as Grasshopper goo. It is valid when a generator is present and is shown
 * using the generator's own text.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Drawings.Generators.Dims;

namespace STUDIO.GH.Params
{
    public class GH_DimGenerator: GH_Goo<IDimGenerator>
    {
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "Dim";
        public override string TypeDescription => "Dim Generator";

        #endregion

        #region Constructors

        public GH_DimGenerator() : base() { }
        public GH_DimGenerator(IDimGenerator dimGenerator) : base(dimGenerator) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            // Duplicating reuses the same generator reference, so copies of this goo share one
            // IDimGenerator instance.
            return new GH_DimGenerator(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion
    }
}
