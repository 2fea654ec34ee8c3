/*
 * Removes near-duplicate 1D machine punches from a member's operations. The Grasshopper component
 * reads a tolerance and wraps it in a RemoveDuplicatePunches change. When that change is applied,
 * it splits the member's operations into punches and everything else, and deduplicates the punches
 * with Machine1dPunchTolerantComparer. It then writes the list back with the non-punch operations
 * first and the surviving punches after them.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Sandbox.GH.Changes.RemoveDuplicatePunches
{
    public class Machine1dPunchTolerantComparer : IEqualityComparer<IMachine1dPunch>
    {
        public double Tolerance { get; set; }
        public bool IncludeCreator { get; set; }
        public bool IncludeSource { get; set; }

        public Machine1dPunchTolerantComparer(double tolerance)
        {
            Tolerance = tolerance;
        }
        /// <summary>
        /// Two punches match only when their concrete class, Type and Name are equal and their
        /// locations differ by at most Tolerance; a null on either side never matches, not even two
        /// nulls.
        /// </summary>
        public bool Equals(IMachine1dPunch? x, IMachine1dPunch? y)
        {
            if (x == null || y == null) return false;
            if(x.GetType() != y.GetType()) return false;
            if(x.Type != y.Type) return false;
            if (x.Name != y.Name) return false;
            // With Tolerance 0.01, locations 100.000 and 100.008 match, while 100.000 and 100.020
            // do not.
            if (Math.Abs(x.Location - y.Location) > Tolerance) return false;
            if (IncludeCreator)
            {
                if (x.Creator != y.Creator) return false;
            }
            if (IncludeSource)
            {
                if (x.OperationSource != y.OperationSource) return false;
            }
            return true;
        }
        /// <summary>
        /// A constant hash puts every punch in one bucket, so Distinct decides matches solely
        /// through Equals and near-equal locations are never kept apart by differing hash codes.
        /// </summary>
        public int GetHashCode([System.Diagnostics.CodeAnalysis.DisallowNull] IMachine1dPunch obj)
        {
            return 0;
        }
    }
    public class RemoveDuplicatePunches : Change<Members.Member>
    {
        public double Tolerance { get; set; }
        public RemoveDuplicatePunches(double tolerance)
        {
            Tolerance = tolerance;
        }
        public override void Apply(Members.Member value)
        {
            IEnumerable<IMachine1dPunch> punchesOnly = value.Operations.Where(op => op is IMachine1dPunch).Cast<IMachine1dPunch>();
            List<IOperation> notPunches = value.Operations.Except(punchesOnly).ToList();
            // Distinct keeps the first punch of each matching group in operation order; Creator
            // and OperationSource are not compared here because the comparer is built with both
            // flags left false.
            IEnumerable<IMachine1dPunch> filtered = punchesOnly.Distinct(new Machine1dPunchTolerantComparer(Tolerance));
            notPunches.AddRange(filtered);
            value.Operations = notPunches;
        }
    }
    public class RemoveDuplicatePunches_Component : MemberChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("4F0FACD3-E967-4D7B-B6FA-5F6B37B326CC");

        public RemoveDuplicatePunches_Component() : base("Remove Duplicate Punches", "DupPunch", "Removes duplicate punches from a member", "RenraNex.Sandbox", "Changes")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddNumber("Tolerance", "T", "Tolerance for considering punches as duplicates").WithDefault(0.01);
        }

        protected override IChange<Members.Member> GetChange(ParamAccess access)
        {
            double tolerance = access.Number("Tolerance").Or(0.01);
            return new RemoveDuplicatePunches(tolerance);
        }
    }
}
