/*
 * Wraps an OpeningSetup for Grasshopper data flow; it is valid only while a setup is held and has
 * no conversions beyond those of GH_Goo.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.Strategies.Divide.Openings;

namespace RenraNex.GH.Core.Params
{
    public class GH_OpeningSetup : GH_Goo<OpeningSetup>
    {
        #region Properties
        public override bool IsValid => Value != null;
        public override string TypeName => "OpeningSetup";
        public override string TypeDescription => "Opening Setup";
        #endregion

        #region Constructors
        public GH_OpeningSetup()
        {
        }

        public GH_OpeningSetup(OpeningSetup openingSetup)
        {
            Value = openingSetup;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The new wrapper receives the same OpeningSetup object; no copy of the setup is made
        /// here.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_OpeningSetup(Value);
        public override string ToString() => Value.ToString();
        #endregion
    }
}
