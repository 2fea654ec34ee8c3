using System.Collections.Generic;
using RenraNex.Operations;

namespace RenraNex.Model.Parts
{
    /// <summary>
    /// A fabricated part with the operations applied to it.
    /// </summary>
    public interface IPart
    {
        /// <summary>
        /// The operations applied to the part.
        /// </summary>
        List<IOperation> Operations { get; set; }
    }
}
