/*
 * Builds members for a region and maps half-edge and face ids to member ids. It holds member and
 * connection type tables and adds members to components, records connection setups and preferences
 * per member, and reports which components are available or occupied.
 */
using STUDIO.Core.DataStructures;
using STUDIO.Core.DataStructures.Maps;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Pipeline
{
    public interface IRegionBuilder
    {
        Region Region { get; }

        PSub PSub { get; }
        Map<Guid, Guid> HalfedgeToMemberMap { get; }
        Map<Guid, Guid> FaceToMemberMap { get; }

        Table<IConnectionType> ConnectionTypes { get; }
        Table<IMemberType> MemberTypes { get; }

        /// <summary>
        /// Returns false when the member could not be added to the given component.
        /// </summary>
        bool TryAddMember(IDcelComponent component, Member member);
        bool UpdateExtents(PSubOperation operation);
        void InhibitComponent(IDcelComponent component);
        void AddConnectionSetup(Member member, ConnectionSetup setup);
        void AddConnectionPreference(Member member, ConnectionPreference pref);
        void DisallowMerge(Guid memberId);

        /// <summary>
        /// This is the generic form, and the half-edge and face lists below are its concrete cases.
        /// </summary>
        List<T> GetAvailableComponents<T>() where T : IDcelComponent;
        List<HalfEdge2d> GetAvailableHalfedges();
        List<Face2d> GetAvailableFaces();
        bool HalfedgeIsOccupied(Guid halfedgeId);
    }
}
