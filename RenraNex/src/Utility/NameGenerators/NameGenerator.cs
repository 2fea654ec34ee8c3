/*
 * Keeps a running index. Each Next call pre-increments it and prefixes the result of GetName, so
 * the first call after Reset asks for name 1.
 */
using System;

namespace RenraNex.Utility.NameGenerators
{
    public abstract class NameGenerator : INameGenerator
    {
        #region Fields

        public int Index = 0;
        #endregion

        #region Properties

        public string Prefix { get; set; } = string.Empty;
        #endregion

        #region Methods

        public string Next() => Prefix + GetName(++Index);
        public abstract string GetName(int i);
        public void Reset() => Index = 0;
        #endregion
    }
}
