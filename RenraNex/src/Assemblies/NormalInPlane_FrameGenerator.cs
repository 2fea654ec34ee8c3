/*
 * Frames are built greedily from members. Every assignment is cleared first, then members are
 * taken one at a time, preferring those with the most already-assigned neighbors. Each member
 * joins the first neighbor frame that accepts it, otherwise any accepting frame, otherwise a new
 * frame of its own. Frames are named alphabetically by creation order.
 */
using RenraNex.Members;

using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.NameGenerators;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Assemblies
{
  public class NormalInPlane_FrameGenerator : IAssemblyGenerator
  {
    public IEnumerable<IAssembly> GenerateAssemblies(IEnumerable<Member> members)
    {
      // Setup
      Table<Frame> frames = new();
      // Reset.
      foreach (Member member in members)
      {
        // Clearing first means earlier assignments have no effect, and the filter below keeps
        // every member.
        member.AssemblyId = Guid.Empty;
      }
      List<Member> unassignedMembers = members.Where(m => m.AssemblyId == Guid.Empty).ToList();
      AlphabeticalNameGenerator names = new();
      while (unassignedMembers.Count > 0)
      {
        // Sort by members with more neighbors already assigned
        unassignedMembers = unassignedMembers
          .OrderByDescending(m => m.Neighbors.Where(n => n.AssemblyId != Guid.Empty).Count()).ToList();

        // Select first
        Member nextMember = unassignedMembers[0];
        // The list is re-sorted on every pass because each assignment changes the neighbor counts.
        unassignedMembers.RemoveAt(0);

        // Find the closest joined frame to the member.
        bool foundFrame = false;
        IEnumerable<Member> joinedNeighbors = nextMember.Neighbors.Where(n => n.AssemblyId != Guid.Empty);
        foreach (Member neighbor in joinedNeighbors)
        {
          // Frames are looked up by the neighbor's AssemblyId, and a null result is skipped.
          Frame frame = frames[neighbor.AssemblyId];
          if (frame is not null && frame.CanAdd(nextMember))
          {
            frame.AddMember(nextMember);
            foundFrame = true;
            break;
          }
        }

        // Second pass: Find any compatible frame from ANY already joined member
        if (!foundFrame)
        {
          foreach (Frame frame in frames)
          {
            if (frame.CanAdd(nextMember))
            {
              frame.AddMember(nextMember);
              foundFrame = true;
              break;
            }
          }
        }

        // Finally, add a frame to the end.
        if (!foundFrame)
        {
          // The Frame constructor sets the member's AssemblyId and plane. Its name is generated
          // from the count plus one, so the first frame uses index 1.
          Frame frame = new(nextMember)
          {
            Name = names.GetName(frames.Count + 1),
          };
          frames.Add(frame);
        }
      }

      return frames;
    }
  }
}
