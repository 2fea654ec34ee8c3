/*
 * Wraps an IDimGenerator as goo for DimGenerator_Param. It is valid when non-null, Duplicate wraps
 * the same generator instance again, and ToString shows the generator's own text.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Conditions;
using RH = Rhino;
using STUDIO.Core.Drawings.Generators.Dims;


namespace RenraNex.GH.Core.Params
{
    public class GH_DimGenerator : GH_Goo<IDimGenerator>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Dim";
        public override string TypeDescription => "Dim Generator";

        public GH_DimGenerator() { }

        public GH_DimGenerator(IDimGenerator dimGenerator)
        {
            Value = dimGenerator;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_DimGenerator(Value);
        }

        

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
