/*
 * Breaks long continuous runs of a named punch operation on a member into shorter runs separated
 * by gaps. The punch type comes from the member's stud machine, and each matching punch covers the
 * punch length around its location. Overlapping coverage merges into chunks, and chunks longer
 * than the allowed maximum have their punches replaced by sub-chunks filled with evenly spaced
 * punches. All lengths and locations are normalized by member length.
 */
using RenraNex.Commands;
using RenraNex.Assemblies;
using RenraNex.Operations;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Stud.Machines;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.Functions.OpSeriesPostProcessors
{
	public class ChunkContinuousOpSeries : Change<Member>
	{
		public string OpName { get; set; }
		public double MaxChunkLength { get; set; }
		public double ChunkSpacing { get; set; }
		public double OpOverlap { get; set; }

		public ChunkContinuousOpSeries(string opName, double maxChunkLength, double chunkSpacing, double opOverlap)
		{
			this.OpName = opName;
			this.MaxChunkLength = maxChunkLength;
			this.ChunkSpacing = chunkSpacing;
			this.OpOverlap = opOverlap;
		}

		public override void Apply(Member member)
		{
			// Members without a stud machine, or whose machine has no operation of this name, are
			// left as they are.
			if (!this.TryGetPunchType(member, out IMachine1dPunchType? opType) || opType is null)
			{
				return;
			}

			// find the oversized chunks
			List<Domain> oversizedChunks = this.GetOversizedChunks(member, opType);

			// skip if there is no chunk too big
			if (oversizedChunks.Count == 0)
			{
				return;
			}

			// remove operations in oversized chunks
			this.RemoveOpsInChunks(member, oversizedChunks);

			// split and add new ops
			member.Operations.AddRange(this.CreateNewOps(oversizedChunks, opType, member));

			// Reached only when operations were actually replaced.
			member.MemberType?.FinalizeDetails(member);
		}

		private List<Domain> GetOversizedChunks(Member member, IMachine1dPunchType opType)
		{
			// Dividing by member length gives the punch footprint in normalized units, and adding
			// an op's Location shifts that footprint onto the op before the union merges the
			// footprints into chunks.
			Domain typeDomain = opType.GetLengthDomain() / member.Length;
			var relevantDomains = member.Operations
				.Where(this.ShouldInclude)
				.Select(op => typeDomain + op.Location);

			if (!relevantDomains.Any())
			{
				return new List<Domain>();
			}

			return Domain.CreateUnion(relevantDomains)
				.Where(c => this.IsOversized(c, opType, member))
				.ToList();
		}

		private void RemoveOpsInChunks(Member member, List<Domain> domainsToRemove)
		{
			// Only matching punches whose location lies inside an oversized chunk are removed;
			// other operations, and punches in short chunks, stay.
			member.Operations.RemoveAll(op =>
				this.ShouldInclude(op) &&
				domainsToRemove.Any(d => d.Includes(op.Location)));
		}

		private List<Domain> CreateSubChunks(Domain chunk, IMachine1dPunchType opType, Member member)
		{
			double memberLength = member.Length;
			double opLength = opType.GetLength();
			double opLenNrm = opLength / memberLength;
			double spacingNrm = Math.Max(0, this.ChunkSpacing / memberLength);
			double maxSubChunkLengthNrm = Math.Max(this.MaxChunkLength, opLength) / memberLength;

			if (chunk.Size <= opLenNrm * 2)
			{
				throw new InvalidOperationException("Tried to sub chunk a chunk that was less than 2x operation length");
			}

			// count is how many op-length pieces with ChunkSpacing between them fit, and
			// countChunked is how many maximum-length pieces are needed. With member 1000, op 50,
			// spacing 20, max 200 and a 500 chunk: count = floor(0.52/0.07) = 7 and countChunked =
			// ceil(0.52/0.22) = 3. The else branch therefore makes 3 sub-chunks of (0.5 - 0.04)/3,
			// about 153 long and 20 apart.
			int count = (int)Math.Floor((chunk.Size + spacingNrm) / (opLenNrm + spacingNrm));
			int countChunked = (int)Math.Ceiling((chunk.Size + spacingNrm) / (maxSubChunkLengthNrm + spacingNrm));

			// there is cleary room for exactly two ops in this chunk. We can't subdivide it further
			if (count == 1)
			{
				Domain chunk1 = new Domain(chunk.Start, chunk.Start + opLenNrm);
				Domain chunk2 = new Domain(chunk.End - opLenNrm, chunk.End);
				return new List<Domain>(2) { chunk1, chunk2 };
			}

			// Here count is at least 2, so the gap divisor is non-zero, and the widened gaps make
			// the last sub-chunk end exactly at the chunk end.
			if (count < countChunked)
			{
				double subchunkLength = maxSubChunkLengthNrm;
				int numSubChunks = count;
				double gap = (chunk.Size - (numSubChunks * subchunkLength)) / (numSubChunks - 1);
				return CreateSubChunkDomains(numSubChunks, chunk.Start, subchunkLength, gap);
			}
			else
			{
				double gap = spacingNrm;
				int numSubChunks = countChunked;
				double subchunkLength = (chunk.Size - ((numSubChunks - 1) * gap)) / numSubChunks;
				return CreateSubChunkDomains(numSubChunks, chunk.Start, subchunkLength, gap); ;
			}
		}

		private List<Domain> CreateSubChunkDomains(int numSubChunks, double start, double subChunkLength, double gap)
		{
			List<Domain> resultChunks = new List<Domain>();
			for (int i = 0; i < numSubChunks; i++)
			{
				double end = start + subChunkLength;
				resultChunks.Add(new Domain(start, end));
				start = end + gap;
			}
			return resultChunks;
		}

		private List<IOperation> CreateNewOps(List<Domain> chunks, IMachine1dPunchType opType, Member member)
		{
			List<IOperation> newOps = new List<IOperation>();

			// now do the chunking
			double memberLength = member.Length;
			double opLength = opType.GetLength();
			double opLenNrm = opLength / memberLength;

			foreach (Domain chunk in chunks)
			{
				// get all locations for all chunks
				IEnumerable<double> subChunkLocations = this.CreateSubChunks(chunk, opType, member).SelectMany(c => this.GetSeriesLocations(member, c, opLenNrm));

				// Make ops from locations
				newOps.AddRange(subChunkLocations.Select(l => CreateOperation(opType, l)));
			}
			return newOps;
		}

		private List<double> GetSeriesLocations(Member member, Domain domain, double normalizedOperationLength)
		{
			// Warning, this is all in normalized space
			double start = domain.Min;
			double end = domain.Max;
			double opOverlapNorm = this.OpOverlap / member.Length;

			// count is the number of punches needed when neighbors overlap by OpOverlap, and a
			// domain no longer than one op plus tolerance gets a single punch at its midpoint.
			// Otherwise, centers run evenly from half an op inside the start to half an op inside
			// the end. For example, a 153 sub-chunk with op 50 and overlap 10 needs ceil(143/40) =
			// 4 punches, at 25, 59.3, 93.7 and 128 from its start.
			int count = (int)Math.Ceiling((end - start - opOverlapNorm) / (normalizedOperationLength - opOverlapNorm));
			double tolNrm = RenraNexProject.ActiveProject.DistanceTolerance / member.Length;

			if (domain.Size <= normalizedOperationLength + tolNrm)
			{
				count = 1;
			}

			double firstLocation = start + (normalizedOperationLength / 2.0);

			if (count < 2)
			{
				return new List<double>(1) { (start + end) / 2.0 };
			}

			double dist = ((end - (normalizedOperationLength / 2)) - firstLocation) / (count - 1);

			List<double> locations = new List<double>();
			for (int i = 0; i < count; i++)
			{
				locations.Add(firstLocation + (i * dist));
			}

			return locations;
		}

		private static IOperation CreateOperation(IMachine1dPunchType opType, double loc)
		{
			return new Machine1dPunch(opType, loc, OperationSource.Member, Guid.Empty);
		}

		private bool ShouldInclude(IOperation op)
		{
			if (op is not Machine1dPunch) return false;
			if (op.Name != this.OpName) return false;
			return true;
		}

		private bool IsOversized(Domain chunk, IMachine1dPunchType opType, Member member)
		{
			// A chunk counts as oversized only when it exceeds both MaxChunkLength and two op
			// lengths, which guarantees the two-op precondition that CreateSubChunks checks.
			double maxLengthNrm = Math.Max(this.MaxChunkLength, 2 * opType.GetLength()) / member.Length;
			return chunk.Size > maxLengthNrm;
		}

		private bool TryGetPunchType(Member member, out IMachine1dPunchType? opType)
		{
			opType = null;
			if (member.MemberType?.Machine is not StudMachine studMachine) return false;
			opType = studMachine.GetOperation(this.OpName);
			return opType is not null;
		}
	}
}
