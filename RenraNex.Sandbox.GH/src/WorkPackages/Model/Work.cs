/*
 * A named node in a work tree, with child works and assets, used by the grouping and batching
 * functions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json.Serialization;
using System.Linq;

using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Serialization;

namespace RenraNex.Sandbox.GH.WorkPackages.Model
{
    public class Work : ObjectBase, IWork
    {
        public List<IWorkAsset> Assets { get; private set; } = new List<IWorkAsset>();

        public List<IWork> Children { get; private set; } = new List<IWork>();

        public Work(string name) : base(name)
        {
        }

        /// <summary>
        /// The copy keeps the same Id and Color. Assets and Children are new lists that still refer
        /// to the same asset and child objects.
        /// </summary>
        public IWork Duplicate()
        {
            return new Work(Name)
            {
                Color = Color,
                Id = Id,
                Attributes = Attributes.Duplicate(),
                Assets = Assets.ToList(),
                Children = Children.ToList()
            };
        }
    }
}
