/*
 * Sorts members by name, case-insensitively with ordinal character comparison, by handing that
 * comparison to a SortItems op that carries this op's name. A null member or name sorts before any
 * non-null name.
 */
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export.Trees.Ops.Sort
{
    [JsonDerivedType(typeof(SortByName), "RenraNex.IO.Export.Trees.Ops.Sort.SortByName")]
    public class SortByName : ITreeOp<Member>, INamed
    {
        public string Name { get; set; }

        public SortByName()
        {
            Name = "SortBy(Name)";
        }

        public void Apply(Node<Member> root)
        {
            Comparison<Member> comparison = (Member x, Member y) => StringComparer.OrdinalIgnoreCase.Compare(x?.Name, y?.Name);

            SortItems<Member> op = new SortItems<Member>(comparison, Name);
            op.Apply(root);
        }
    }
}
