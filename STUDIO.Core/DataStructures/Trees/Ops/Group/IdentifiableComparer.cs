// Equality by Id for identifiable values (other values: default equality).
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.DataStructures.Trees.Ops.Group
{
    public class IdentifiableComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            // Two Identifiable values are equal exactly when their Ids match; when only one of
            // them is Identifiable, default equality for T decides.
            if (x is Identifiable a && y is Identifiable b) return a.Id == b.Id;
            return EqualityComparer<T>.Default.Equals(x, y);
        }

        /// <summary>
        /// Hashing by Id keeps the hash consistent with Equals; null hashes to 0.
        /// </summary>
        public int GetHashCode(T obj) => obj is Identifiable i ? i.Id.GetHashCode() : obj == null ? 0 : EqualityComparer<T>.Default.GetHashCode(obj);
    }
}
