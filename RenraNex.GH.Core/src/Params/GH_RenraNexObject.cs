using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Params.Base;
using RenraNex.Projects;
using RenraNex.Regions;
using System;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Provides a GH_Goo implementation of a RenraNex object for Grasshopper.
    /// </summary>
    public class GH_RenraNexObject : GH_RenraNexObjectGoo<IRenraNexObject>
    {
        /// <inheritdoc/>
        public override bool IsValid => Value is not null;

        /// <inheritdoc/>
        public override string TypeName => "SFObject";

        /// <inheritdoc/>
        public override string TypeDescription => $"{nameof(RenraNex)} Object";

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_RenraNexObject"/> class.
        /// </summary>
        public GH_RenraNexObject() : base()
        {

        }    

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_RenraNexObject"/> class with the specified RenraNexObject.
        /// </summary>
        /// <param name="renraNexObject">The <see cref="IRenraNexObject"/> to be associated with this instance.</param>
        public GH_RenraNexObject(IRenraNexObject renraNexObject) : base()
        {
            Value = renraNexObject;
        }

        /// <inheritdoc/>
        public override IGH_Goo Duplicate()
        {
            // The value is copied only when it implements IPrototype. Otherwise the new wrapper
            // shares the same instance.
            return new GH_RenraNexObject(TryDuplicateObject(Value));
        }

        /// <summary>
        /// Returns a prototype duplicate when one is available, else the input itself. A null input
        /// returns null.
        /// </summary>
        private IRenraNexObject TryDuplicateObject
            (
                IRenraNexObject renraNexObject
            )
        {
            IRenraNexObject duplicatedObject = renraNexObject;

            if (renraNexObject is IPrototype<IRenraNexObject> prototype)
            {
                duplicatedObject = prototype.Duplicate();
            }

            return duplicatedObject;
        }


        /// <inheritdoc/>
        public override bool CastFrom(object source)
        {
            if (source == null)
            {
                return false;
            }

            if (source is IGH_Goo goo)
            {
                // Any goo whose script value implements IRenraNexObject is accepted, including
                // other RenraNex goo types. Raw objects that are not goo are rejected even if
                // they implement the interface.
                IRenraNexObject renraNexObject = goo.ScriptVariable() as IRenraNexObject;

                if (renraNexObject != null)
                {
                    // Copied where possible so the cast result does not share state with the
                    // source goo.
                    Value = TryDuplicateObject(renraNexObject);
                    return true;
                }
            }

            return false;
        }
    }
}
