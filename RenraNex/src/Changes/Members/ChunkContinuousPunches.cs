/*
 * Replaces long continuous runs of a named punch on a member with evenly filled sub-chunks
 * separated by gaps. Each matching punch becomes a footprint in normalized member coordinates, and
 * CreateUnion joins the footprints into chunks. Only chunks past the IsOversized limit are
 * rebuilt. Apply collects those chunks, removes the punches inside them, adds the punches from
 * CreateNewOps, and then lets the member type finalize details. Lengths set on the change are
 * absolute and are divided by the member length wherever they meet domain sizes.
 */
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.Core.Changes;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Members
{
    public class ChunkContinuousPunches : Change<Member>
    {
        public string OpName { get; set; }
        /// <summary>
        /// IsOversized raises this to at least twice the punch length, and CreateSubChunks raises
        /// it to at least one punch length.
        /// </summary>
        public double MaxChunkLength { get; set; }
        public double ChunkSpacing { get; set; }

        /// <summary>
        /// Absolute overlap between neighbouring punches in one sub-chunk; GetSeriesLocations uses
        /// it to set the punch count.
        /// </summary>
        public double OpOverlap { get; set; }

        public ChunkContinuousPunches(string opName, double maxChunkLength, double chunkSpacing, double opOverlap)
        {
            OpName = opName;
            MaxChunkLength = maxChunkLength;
            ChunkSpacing = chunkSpacing;
            OpOverlap = opOverlap;
        }

        public override void Apply(Member member)
        {
            // Check if the Member has a punch operation
            if (!TryGetPunchType(member, out var opType) || opType == null) { return; }

            // Chunks must be found before anything is removed, because they are built from the
            // same punches that RemoveOpsInChunks deletes.
            var oversizedChunks = GetOversizedChunks(member, opType);
            if (oversizedChunks.Count == 0) { return; }

            RemoveOpsInChunks(member, oversizedChunks);
            member.Operations.AddRange(CreateNewOps(oversizedChunks, opType, member));

            // Runs last so the member type sees the final operation list; it is skipped when the
            // member has no type.
            member.MemberType?.FinalizeDetails(member);
        }
        private List<Domain> GetOversizedChunks(Member member, IMachine1dPunchType opType)
        {
            // The punch's length domain in normalized member units; adding an op's location shifts
            // it onto that punch's footprint.
            var typeDomain = opType.GetLengthDomain() / member.Length;

            IEnumerable<Domain> locations = member.Operations
                .Where(ShouldInclude)
                .Select(op => typeDomain + op.Location);

            if (!locations.Any()) { return new List<Domain>(); }

            return Domain.CreateUnion(locations)
                .Where(c => IsOversized(c, opType, member))
                .ToList();
        }

        private void RemoveOpsInChunks(Member member, List<Domain> domainsToRemove)
        {
            // Only matching punches whose location lies in an oversized chunk are removed; punches
            // in short chunks and all other operations stay.
            member.Operations.RemoveAll(op => ShouldInclude(op) && domainsToRemove.Any(d => d.Includes(op.Location)));
        }

        private List<Domain> CreateSubChunks(Domain chunk, IMachine1dPunchType opType, Member member)
        {
            // Convert tolerances to normalized coordinates along the member
            double memberLength = member.Length;
            double opLen = opType.GetLength();
            double opLenNrm = opLen / memberLength;
            double chunkSpaceNrm = Math.Max(0.0, ChunkSpacing / memberLength);
            double maxChunkLenNrm = Math.Max(MaxChunkLength, opLen) / memberLength;

            // IsOversized passes only chunks longer than twice the punch length, so this guard
            // cannot fire when called from Apply.
            if (chunk.Size <= opLenNrm * 2)
            {
                throw new InvalidOperationException("Tried to sub chunk a chunk that was less than 2x operation length");
            }

            // Create subchunks so that full punches are possible at the start, end, and middle
            int minSubChunks = (int)Math.Floor((chunk.Size + chunkSpaceNrm) / (opLenNrm + chunkSpaceNrm));

            // Do not introduce chunks that are too long
            int maxSubChunks = (int)Math.Ceiling((chunk.Size + chunkSpaceNrm) / (maxChunkLenNrm + chunkSpaceNrm));

            // Example with member length 1000, punch 50, spacing 20, max length 200 and a 300 long
            // chunk: minSubChunks = floor(320/70) = 4 and maxSubChunks = ceil(320/220) = 2, so the
            // last branch makes 2 sub-chunks of (300 - 20) / 2 = 140 with a 20 gap. Because the
            // chunk exceeds two punch lengths and the spacing is not negative, minSubChunks is at
            // least 1.
            if (minSubChunks == 1)
            {
                // Ignore gap, only chunks where start and end is exactly the same are one chunk
                Domain newChunk1 = new Domain(chunk.Start, chunk.Start + opLenNrm);
                // This gives one punch-length sub-chunk at each end, with a middle gap shorter
                // than ChunkSpacing.
                Domain newChunk2 = new Domain(chunk.End - opLenNrm, chunk.End);
                return new List<Domain>(2) { newChunk1, newChunk2 };
            }
            else if (minSubChunks < maxSubChunks)
            {
                // We have leeway - do as many min length chunks as we can
                double subChunkLength = maxChunkLenNrm;
                // Because maxChunkLenNrm is at least opLenNrm, this branch is reached only when
                // both ratios fall strictly inside the same whole-number interval; sub-chunks keep
                // the maximum length and the leftover is spread over the gaps.
                int numSubChunks = minSubChunks;
                double actualSpacing = (chunk.Size - numSubChunks * subChunkLength) / (numSubChunks - 1);
                return CreateSubChunkDomains(numSubChunks, chunk.Start, subChunkLength, actualSpacing);
            }
            else
            {
                // No leeway - make as few max length chunks as we can
                double actualSpacing = chunkSpaceNrm;
                int numSubChunks = maxSubChunks;
                // The gaps stay fixed and the rest is shared equally, so the last sub-chunk ends
                // exactly at the chunk end.
                double subChunkLength = (chunk.Size - (numSubChunks - 1) * actualSpacing) / numSubChunks;
                return CreateSubChunkDomains(numSubChunks, chunk.Start, subChunkLength, actualSpacing);
            }
        }

        private List<Domain> CreateSubChunkDomains(int numSubChunks, double start, double subChunkLength, double gap)
        {
            List<Domain> output = new List<Domain>();
            for (int i = 0; i < numSubChunks; i++)
            {
                double end = start + subChunkLength;
                output.Add(new Domain(start, end));
                start = end + gap;
            }
            return output;
        }

        private List<IOperation> CreateNewOps(List<Domain> chunks, IMachine1dPunchType opType, Member member)
        {
            List<IOperation> output = new();

            double memberLength = member.Length;
            double opLen = opType.GetLength();
            double opLenNrm = opLen / memberLength;

            foreach (Domain chunk in chunks)
            {
                IEnumerable<double> locations = CreateSubChunks(chunk, opType, member)
                    .SelectMany(c => GetSeriesLocations(member, c, opLenNrm));

                output.AddRange(locations.Select(l => CreateOperation(opType, l)));
            }

            return output;
        }

        private List<double> GetSeriesLocations(Member member, Domain domain, double normalizedOperationLength)
        {
            double start = domain.Min;
            double end = domain.Max;

            double opOverlap = OpOverlap / member.Length;
            // Gives enough punches for the series to span the domain when neighbours overlap by
            // OpOverlap; for example, a 140 long sub-chunk with a 50 long punch and 10 overlap
            // gives ceil(130 / 40) = 4.
            int punchCount = (int)Math.Ceiling((end - start - opOverlap) / (normalizedOperationLength - opOverlap));

            // Tolerance is needed to prevent over-issue of ops from machine nuances.
            double tolerance = RenraNex.Projects.RenraNexProject.ActiveProject.DistanceTolerance / member.Length;
            // A domain no longer than one punch plus the project distance tolerance gets a single
            // punch, so small length differences cannot add a second one.
            if (domain.Size <= normalizedOperationLength + tolerance)
            {
                punchCount = 1;
            }

            double endDist = normalizedOperationLength / 2;
            double first = start + endDist;
            if (punchCount < 2)
            {
                // If there's only one op, it goes in the middle
                return [(start + end) / 2];
            }

            // The first and last centres sit half a punch inside the ends; in the example the
            // centres are 25, 55, 85 and 115 from the start.
            double spacing = (end - endDist - first) / (punchCount - 1);
            List<double> output = new List<double>();
            for (int i = 0; i < punchCount; i++)
            {
                output.Add(first + i * spacing);
            }

            return output;
        }

        private static IOperation CreateOperation(IMachine1dPunchType opType, double loc)
        {
            return new Machine1dPunch(opType, loc, OperationSource.Member, Guid.Empty);
        }

        private bool ShouldInclude(IOperation op)
        {
            // Check if the operation is a Machine1dPunch and has the specified name
            if (op is not Machine1dPunch punch) return false;
            if (punch.Name != OpName) return false;
            return true;
        }

        private bool IsOversized(Domain chunk, IMachine1dPunchType opType, Member member)
        {
            // Convert tolerances to normalized coordinates along the member
            double memberLength = member.Length;
            // This limit is never below two punch lengths, which is the precondition
            // CreateSubChunks checks.
            double maxChunkLenNrm = Math.Max(MaxChunkLength, 2 * opType.GetLength()) / memberLength;

            // Check if the chunk is oversized
            return chunk.Size > maxChunkLenNrm;
        }

        private bool TryGetPunchType(Member member, out IMachine1dPunchType opType)
        {
            opType = null;
            if ((member.MemberType?.Machine) is not IPunchMachine1d punchMachine) return false;

            opType = punchMachine.GetOperation(OpName);
            return opType != null;
        }
    }
}
