/*
 * Wraps a tree of members and can build one, using MemberTreeFactory, from any wrapper whose
 * public Value property holds an IAssembly. The Value is read by reflection, so the source's
 * concrete wrapper type does not matter.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using RenraNex.Assemblies;
using RenraNex.IO.Export.Trees;
using RenraNex.Members;
using System.Reflection;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberTree : GH_Goo<Tree<Member>>
    {
        #region Properties
        public override bool IsValid => this.Value != null;
        public override string TypeName => "Member Tree";
        public override string TypeDescription => "Member Tree";
        #endregion

        #region Constructors
        public GH_MemberTree() { }
        public GH_MemberTree(Tree<Member> tree)
        {
            this.Value = tree;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unlike most wrappers here, duplication also copies the tree itself through its Duplicate
        /// method.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_MemberTree(this.Value.Duplicate());
        public override string? ToString() => Value.ToString();
        public override bool CastFrom(object source)
        {
            if (TryExtractValue(source, out var extractedValue))
            {
                switch (extractedValue)
                {
                    // Extracted values that are not assemblies, including null, match no case, and
                    // the cast returns false.
                    case IAssembly assembly:
                        Value = MemberTreeFactory.FromAssembly(assembly);
                        return true;
                }

            }

            return false;
        }

        private static bool TryExtractValue(object source, out object value)
        {
            value = null;

            if (source is null)
                return false;

            var prop = source.GetType().GetProperty(
                "Value",
                BindingFlags.Instance | BindingFlags.Public
            );

            if (prop is null || !prop.CanRead)
                return false;

            // Success only means a readable Value property was found; the value returned may still
            // be null.
            value = prop.GetValue(source);
            return true;
        }


        #endregion
    }
}
