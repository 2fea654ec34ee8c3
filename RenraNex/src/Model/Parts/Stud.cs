using System.Collections.Generic;
using RenraNex.Operations;

namespace RenraNex.Model.Parts
{
    public class Stud : IPart
    {
        /// <summary>
        /// Nominal length of the stud as required by the design.
        /// This may be driven by engineering requirements, not stock availability.
        /// </summary>
        public double Length { get; set; }


        /// <inheritdoc cref="IPart.Operations" />
        public List<IOperation> Operations { get; set; } = new List<IOperation>();
    }
}
