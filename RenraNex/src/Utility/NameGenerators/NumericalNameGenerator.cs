/*
 * Names indices as numbers formatted with NumberFormat; the default "00" turns 7 into 07.
 */
namespace RenraNex.Utility.NameGenerators
{
    public class NumericalNameGenerator : NameGenerator
    {
        #region Properties

        public string NumberFormat { get; set; } = "00";
        #endregion

        #region Methods

        public override string GetName(int i) => i.ToString(NumberFormat);
        #endregion
    }
}
