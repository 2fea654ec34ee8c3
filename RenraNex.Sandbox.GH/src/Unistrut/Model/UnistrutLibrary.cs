/*
 * Builds a fixed catalogue of unistrut member type IDs and named profile setups at construction,
 * then hands out setups by name. The constructor first turns the member type list into a
 * name-to-ID map, then enumerates the setup definitions, which look up their type IDs in that map
 * as they are built. That order is required. After construction neither map is changed by this
 * class, and GetSetup is the only public way to read them.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Unistrut.Model
{
    /// <summary>
    /// Holds the built-in unistrut catalogue: member types keyed by display name and profile setups
    /// keyed by setup name.
    /// </summary>
    public class UnistrutLibrary
    {
        /// <summary>
        /// Maps member type names to fixed Guids. The initializer's empty dictionary is replaced in
        /// the constructor, and setup definitions index into it directly, so a misspelled name
        /// there throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Guid> MemberTypes { get; } = new Dictionary<string, Guid>();

        /// <summary>
        /// Keyed by each profile's Name. If two setups shared a name, ToDictionary would throw
        /// ArgumentException during construction.
        /// </summary>
        private Dictionary<string, UnistrutProfile> Setups { get; } = new Dictionary<string, UnistrutProfile>();

        /// <summary>
        /// MemberTypes must be filled before Setups. ToDictionary forces the lazy InitializeSetups
        /// iterator to run right away, and its MemberTypes lookups would fail on the initial empty
        /// dictionary if the two steps were swapped.
        /// </summary>
        public UnistrutLibrary()
        {
            //Initialize built-in Unistrut member type
            MemberTypes = InitializeMemberTypes()
                .ToDictionary(mt => mt.Name, mt => mt.Id);

            //Initialize built-in Unistrut setups
            Setups = InitializeSetups()
                .ToDictionary(s => s.Name);
        }

        /// <summary>
        /// Looks up a setup with the dictionary's default, case-sensitive string comparison, so
        /// "p1000" does not find "P1000". A null name makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public UnistrutProfile GetSetup(string name)
        {
            if(Setups.TryGetValue(name, out var profile))
            {
                // Returns the stored instance itself, so every caller shares the same
                // UnistrutProfile and its RelativeMembers list.
                return profile;
            }
            else
            {
                // An unknown name fails loudly rather than returning null, so callers never have
                // to check for a missing profile.
                throw new ArgumentException($"Unistrut setup '{name}' not found.");
            }
        }


        /// <summary>
        /// Yields name and Guid pairs. The Guids are literals, so the same name maps to the same ID
        /// on every run.
        /// </summary>
        private IEnumerable<(string Name, Guid Id)> InitializeMemberTypes()
        {
            //Solid
            yield return (
                Name: "1.625 Solid",
                Id: new Guid("ea04841f-3618-4968-ab36-e09bf84c86e7"));

            //Slotted
            yield return (
                Name: "1.625 Slotted",
                Id: new Guid("c946ae42-d143-4c14-8e75-de6a25a40c16"));
        }

        /// <summary>
        /// This lazy iterator reads MemberTypes while it is enumerated, so it is only valid once
        /// the constructor has filled that map. Every member here uses Right and Middle
        /// justification. The two-member setups place their origins at y = ±0.8125, which is half
        /// of 1.625, so the origins sit 1.625 apart and centred on the axis. The stacked triple
        /// uses y = 1.625, 0 and -1.625. The setups differ in their Normal vectors, which give each
        /// member's up direction.
        /// </summary>
        private IEnumerable<UnistrutProfile> InitializeSetups()
        {
            //Single Unistrut
            yield return new UnistrutProfile(
                Name: "P1000",
                RelativeMembers:
                [
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 0),
                        Normal: new Vector2d(0, 1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                ]);

            //Double Unistrut (back to back)
            yield return new UnistrutProfile(
                Name: "P1001",
                RelativeMembers:
                [
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 0.8125),
                        Normal: new Vector2d(0, 1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, -0.8125),
                        Normal: new Vector2d(0, -1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                ]);

            //Double Unistrut (face to face)
            yield return new UnistrutProfile(
                Name: "P1001A",
                RelativeMembers:
                [
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 0.8125),
                        Normal: new Vector2d(1, 0),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, -0.8125),
                        Normal: new Vector2d(1, 0),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                ]);

            //Double Unistrut (face to back)
            yield return new UnistrutProfile(
                Name: "P1001B",
                RelativeMembers:
                [
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 0.8125),
                        Normal: new Vector2d(-1, 0),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, -0.8125),
                        Normal: new Vector2d(1, 0),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                ]);

            //Double Unistrut (back to face)
            yield return new UnistrutProfile(
                Name: "P1001C",
                RelativeMembers:
                [
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 0.8125),
                        Normal: new Vector2d(0, 1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, -0.8125),
                        Normal: new Vector2d(1, 0),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                ]);

            //Stacked Triple Unistrut
            yield return new UnistrutProfile(
                Name:"P1001-3",
                RelativeMembers:
                [
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 1.625),
                        Normal: new Vector2d(0, 1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                    new RelativeMember(
                       MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, 0),
                        Normal: new Vector2d(0, 1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                    new RelativeMember(
                        MemberTypeId: MemberTypes["1.625 Solid"],
                        Origin: new Vector2d(0, -1.625),
                        Normal: new Vector2d(0, -1),
                        XJustification: XJustification.Right,
                        YJustification: YJustification.Middle),
                ]);
        }

    }
}
