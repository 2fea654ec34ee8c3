// Sequential name generators (1, 2, 3 … or A, B, … Z, AA …).
namespace STUDIO.Core.Utility.NameGenerators
{
    public interface INameGenerator
    {
        /// <summary>Prepended to names returned by Next.</summary>
        string Prefix { get; set; }

        /// <summary>Advances the counter and returns Prefix + the name for it (the first call gives index 1).</summary>
        string Next();

        /// <summary>The name for a 1-based index, without prefix; does not change the counter.</summary>
        string GetName(int index);

        /// <summary>Restarts the counter, so the next name is the first again.</summary>
        void Reset();
    }

    /// <summary>Shared counter and prefix; subclasses turn an index into text.</summary>
    public abstract class NameGenerator : INameGenerator
    {
        public int Index { get; private set; }

        public string Prefix { get; set; } = string.Empty;

        public string Next() => Prefix + GetName(++Index);

        public abstract string GetName(int index);

        public void Reset() => Index = 0;
    }

    /// <summary>Names 1, 2, 3, …</summary>
    public class NumericalNameGenerator : NameGenerator
    {
        public override string GetName(int index) => index.ToString();
    }

    /// <summary>Names A … Z, AA, AB, … (spreadsheet-column style); index 0 or below gives "".</summary>
    public class AlphabeticalNameGenerator : NameGenerator
    {
        public override string GetName(int index)
        {
            var name = string.Empty;
            while (index > 0)
            {
                int letter = (index - 1) % 26;
                name = (char)('A' + letter) + name;
                index = (index - 1) / 26;
            }
            return name;
        }
    }
}
