/*
 * A one-dimensional space as a tree: each node holds a Domain, child spaces and attributes.
 * Duplicate copies the whole subtree, and WithChild and At build on it, returning changed copies
 * and leaving the original as it was. Transform, by contrast, moves a node and its subtree in
 * place. Traverse visits nodes depth-first, parent before children, and Where filters that walk.
 * GetFreeDomains sweeps blocked direct children to find the gaps left in the domain.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Results;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.WallSplit
{
    public class Space1d : ISpace1d
    {
        public Domain Domain { get; }
        public List<ISpace1d> Children { get; } = new();
        public AttributeCollection Attributes { get; set; } = new AttributeCollection();

        public Space1d(Domain domain)
        {
            Domain = domain;
        }

        /// <summary>
        /// Takes the smallest Min and largest Max over the own domain and each child; for example,
        /// domain [0,10] with a child at [12,15] gives [0,15].
        /// </summary>
        public Domain GetBounds(Frame1d frame)
        {
            // overall bounds of own domain + all children
            var all = new List<IBoundable1d>(Children) { Domain };
            var intervals = all.Select(g => g.GetBounds(frame)).ToList();

            if (intervals.Count == 0)
                return new Domain(0, 0);

            double lo = intervals.Min(g => g.Min);
            double hi = intervals.Max(g => g.Max);
            return new Domain(lo, hi);
        }

        public void Transform(Transform1d transform)
        {
            // Changes this node's domain in place and then every child's, so the whole subtree
            // shifts together.
            Domain.Transform(transform);
            foreach (var child in Children)
                child.Transform(transform);
        }

        public ISpace1d Duplicate()
        {
            var copy = new Space1d(Domain.Duplicate());
            // Children are duplicated recursively, so changes to the copy never reach this tree.
            copy.Children.AddRange(Children.Select(s => s.Duplicate()));
            copy.Attributes = Attributes.Duplicate();
            return copy;
        }

        public ISpace1d WithChild(ISpace1d child)
        {
            var dupe = Duplicate();
            // The child itself is added as given, without a copy, to the duplicated parent.
            dupe.Children.Add(child);
            return dupe;
        }

        public ISpace1d At(Domain target)
        {
            // Remap this domain onto target
            var tx = Transform1d.CreateRemap(Domain.Min, Domain.Max, target.Min, target.Max);
            var copy = Duplicate();
            copy.Transform(tx);
            return copy;
        }

        public IEnumerable<ISpace1d> Traverse()
        {
            yield return this;
            foreach (var child in Children)
                foreach (var node in ((Space1d)child).Traverse())
                    yield return node;
        }

        public IEnumerable<ISpace1d> Where(ICondition<ISpace1d> condition)
        {
            return Traverse().Where(condition.Check);
        }

        public IReadOnlyList<Domain> GetFreeDomains(ICondition<ISpace1d> blockedCondition, double tolerance = 1e-9)
        {
            // Only direct children are checked, sorted by start so the sweep below can move left
            // to right.
            var blocked = Children
                .Where(blockedCondition.Check)
                .Select(c => c.Domain)
                .OrderBy(i => i.Min)
                .ToList();

            var freeDomains = new List<Domain>();
            double cursor = Domain.Min;

            // For example, domain [0,10] with blocked [2,4], [3,6] and [8,10] yields [0,2] and
            // [6,8]: the cursor moves to 4, then 6, then 10, and the overlap adds no gap.
            foreach (var b in blocked)
            {
                // A gap no longer than the tolerance is dropped instead of being returned as a
                // near-empty domain.
                if (b.Min > cursor + tolerance)
                    freeDomains.Add(new Domain(cursor, b.Min));

                // Taking the maximum keeps the cursor from moving back when one blocked domain
                // lies inside an earlier one.
                cursor = Math.Max(cursor, b.Max);
            }

            if (Domain.Max > cursor + tolerance)
                freeDomains.Add(new Domain(cursor, Domain.Max));

            return freeDomains;
        }
        public override string ToString() =>
        $"Space1d({Domain}, [{string.Join(", ", Attributes.Select(a => a.Key + "=" + a.Value))}], children={Children.Count})";
    }
}
