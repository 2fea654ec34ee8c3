/*
 * Turns a positive index into a spreadsheet-column style letter name; zero or negative gives an
 * empty string.
 */
namespace RenraNex.Utility.NameGenerators
{
    public class AlphabeticalNameGenerator : NameGenerator
    {
        #region Fields

        char[] Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        #endregion

        #region Constructors

        public AlphabeticalNameGenerator() : base() { }
        #endregion

        #region Methods

        public override string GetName(int i)
        {
            var name = "";
            while (i > 0)
            {
                // Bijective base 26: 26 gives Z, and 27 gives A with i becoming 1, then another A,
                // so AA.
                int charIndex = (i - 1) % Alphabet.Length;
                name = Alphabet[charIndex] + name;
                i = (i - charIndex) / Alphabet.Length;
            }
            return name;
        }
        #endregion
    }
}
