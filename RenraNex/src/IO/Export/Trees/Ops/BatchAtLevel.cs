/*
 * Groups sibling nodes at a named level into numbered batches of Count nodes each, labelled "Batch
 * 1", "Batch 2" and so on. Initialize numbers the targets in list order and must run before
 * GetKey. GetKey reads that numbering back and throws for any node Initialize did not see.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Conditions;
using STUDIO.Core.DataStructures.Trees.Ops.Group;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export.Trees.Ops
{
    public class BatchAtLevel : GroupSiblings<Member, int>
    {
        public int Count { get; set; }

        readonly Dictionary<Node<Member>, int> _batchMap = new Dictionary<Node<Member>, int>();

        [JsonConstructor]
        public BatchAtLevel(string name, string levelName, int count) : base(name, levelName)
        {
            Count = count;
        }

        public BatchAtLevel(string levelName, int count) : this($"Batch {levelName}", levelName, count) { }

        protected override ICondition<Node<Member>> InitializeTargetCondition()
        {
            return new IsAtLevel(LevelName);
        }

        protected override void Initialize(List<Node<Member>> targets)
        {
            // The map is cleared so numbering from an earlier run cannot carry over. A node listed
            // twice in targets would make Add throw.
            _batchMap.Clear();

            int batchNumber = 1;

            for (int i = 0; i < targets.Count; i++)
            {
                // A new batch starts at each multiple of Count. With Count 3, indices 0–2 get
                // batch 1, indices 3–5 get batch 2, and index 6 gets batch 3.
                if (i != 0 && (i % Count == 0))
                {
                    batchNumber++;
                }
                _batchMap.Add(targets[i], batchNumber);
            }
        }

        protected override int GetKey(Node<Member> node)
        {
            if (!_batchMap.TryGetValue(node, out int batchNumber))
            {
                throw new InvalidOperationException("Attempted to get key from node that was not initialized");
            }
            return batchNumber;
        }

        protected override string GetLabel(int key)
        {
            return $"Batch {key}";
        }
    }
}
