/*
 * Checks members laid end to end as one continuous strip for places where too many rollers sit
 * over web removals at once. WebRemovalFactory walks the members in order and keeps a running
 * strip position that adds each member's length, kerf and any waste the trigger reports between
 * neighbours. It turns removal punches into merged WebRemoval spans sorted by start.
 * GetDisengagementEvents takes each span in turn, groups it with the later spans into one
 * RollerZone per roller, and samples roller positions in IsDisengaged. Each failing span yields a
 * DisengagementEvent, whose messages and points make up the HealthCheckResult.
 */
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.QC.WebRemovals.Waste;
using RenraNex.Utility.QC;
using RenraNex.Utility.QC.Assembly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.QC.WebRemovals;

public class DisengagedRollers : AssemblyCheck, IMemberListCheck
{
    public override string Name => "Disengaged Rollers";
    public int NumRollers { get; set; }
    /// <summary>
    /// An event is raised once more than NumRollers minus this many rollers sit over removals at
    /// the same strip position.
    /// </summary>
    public int MinEngagedRollers { get; set; }
    /// <summary>
    /// Distance between neighbouring rollers; roller i sits i times this far from roller 0 along
    /// the strip.
    /// </summary>
    public double RollerSpacing { get; set; }
    /// <summary>
    /// Added to the strip position after every member, and again after any waste piece.
    /// </summary>
    public double KerfLength { get; set; }
    /// <summary>
    /// Decides the waste piece put between two neighbouring members; when null, no waste is ever
    /// added.
    /// </summary>
    public IWasteTrigger WasteTrigger { get; set; }

    /// <summary>
    /// Used for JSON deserialization; takes the trigger as given instead of building the default
    /// one.
    /// </summary>
    [JsonConstructor]
    public DisengagedRollers(int numRollers, double rollerSpacing, int minEngagedRollers, double kerfLength,
        IWasteTrigger wasteTrigger)
    {
        NumRollers = numRollers;
        RollerSpacing = rollerSpacing;
        MinEngagedRollers = minEngagedRollers;
        KerfLength = kerfLength;
        WasteTrigger = wasteTrigger;
    }

    /// <summary>
    /// Passes a fixed default waste length of 2.375 to the overload that builds the default
    /// trigger.
    /// </summary>
    public DisengagedRollers(int numRollers, double rollerSpacing, int minEngagedRollers, double kerfLength)
        : this(numRollers, rollerSpacing, minEngagedRollers, kerfLength, 2.375)
    {
    }

    public DisengagedRollers(int numRollers, double rollerSpacing, int minEngagedRollers, double kerfLength,
        double wasteLength)
        : this(numRollers, rollerSpacing, minEngagedRollers, kerfLength, CreateDefaultTrigger(wasteLength))
    {
    }

    /// <summary>
    /// Combines four ExtendedPunchTrigger rules with the same waste length; CompositeTrigger takes
    /// their maximum, so the gap is wasteLength if any rule fires and zero otherwise. Only the
    /// Notch rule disallows merging, so two notches meeting across a joint still get waste.
    /// </summary>
    private static IWasteTrigger CreateDefaultTrigger(double wasteLength)
    {
        return new CompositeTrigger(new List<IWasteTrigger>(4)
{
    new ExtendedPunchTrigger("Notch", wasteLength, false),
    new ExtendedPunchTrigger("Swage", wasteLength, true),
    new ExtendedPunchTrigger("LipCut", wasteLength, true),
    new ExtendedPunchTrigger("EndTruss", wasteLength, true)
});
    }

    public override HealthCheckResult Check(IAssembly assembly)
    {
        // Members are checked in the order GetMembers returns them, and that order sets each
        // member's place on the strip.
        return Check(assembly.GetMembers());
    }

    public HealthCheckResult Check(IEnumerable<Member> members)
    {
        var events = GetDisengagementEvents(members);
        // No events means no sampled position ever left too few rollers clear of removals.
        if (events.Count == 0)
        {
            return new HealthCheckResult(true, "Test passed");
        }

        // One line per event; each line lists the rollers over removals as R<index>: Member
        // <name>, joined by " | ".
        var message = string.Join("\n", events.Select(d => d.GetMessage()));

        var locations = events.SelectMany(d => d.GetLocations()).ToList();

        return new HealthCheckResult(false, message)
        {
            Locations = locations
        };
    }

    /// <summary>
    /// Spans come out of the queue lowest start first, and each is compared only with itself and
    /// the spans still queued after it.
    /// </summary>
    public List<DisengagementEvent> GetDisengagementEvents(IEnumerable<Member> members)
    {
        var factory = new WebRemovalFactory
        {
            KerfLength = KerfLength,
            WasteTrigger = WasteTrigger
        };

        var queue = new Queue<WebRemoval>(factory.CreateWebRemovals(members));
        var events = new List<DisengagementEvent>();

        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            // RollerZone copies its matches into a list, so the lazily filtered queue is read in
            // full before the next Dequeue changes it.
            var zones = CreateRollerZones(current, queue);

            if (IsDisengaged(zones, out var evt))
            {
                events.Add(evt);
            }
        }

        return events;
    }

    /// <summary>
    /// Builds one zone per roller: zone i shifts the current span by i * RollerSpacing and keeps
    /// every span overlapping that shifted range. Example: spacing 10, current span [100,104],
    /// roller 2 looks for spans intersecting [120,124].
    /// </summary>
    private List<RollerZone> CreateRollerZones(WebRemoval current, IEnumerable<WebRemoval> others)
    {
        var zones = new List<RollerZone>();

        foreach (var i in Enumerable.Range(0, NumRollers))
        {
            var offset = i * RollerSpacing;
            var offsetDomain = current.SeriesDomain.Offset(offset);

            var matched = others
                .Concat(new[] { current })
                .Where(w => w.SeriesDomain.DoesIntersect(offsetDomain));

            var roller = new RollerZone(i, offset, offsetDomain, matched);
            zones.Add(roller);
        }

        return zones;
    }

    /// <summary>
    /// Finds a strip position, measured at roller 0, where too many rollers sit over removals. Each
    /// span edge, shifted back by its roller's offset, is where some roller's state can change.
    /// Between two neighbouring edges the state is constant, so testing each midpoint covers every
    /// interval. Returns at the first failing interval, so an event holds one sample's rollers.
    /// </summary>
    private bool IsDisengaged(List<RollerZone> zones, out DisengagementEvent disengagementEvent)
    {
        var transitions = new List<double>();
        foreach (var zone in zones)
        {
            transitions.AddRange(zone.WebRemovals.Select(w => w.SeriesDomain.Start - zone.Offset));
            transitions.AddRange(zone.WebRemovals.Select(w => w.SeriesDomain.End - zone.Offset));
        }

        var sortedTransitions = transitions.Distinct().OrderBy(t => t).ToList();
        // With fewer than two distinct edges there are no midpoints and the result is false;
        // positions exactly on an edge are never sampled.
        var samples = sortedTransitions.Zip(sortedTransitions.Skip(1), (a, b) => (a + b) / 2);

        foreach (var location in samples)
        {
            // Holds the rollers lying over a removal at this sample, each with the first span
            // found under it.
            var engagedRollers = new Dictionary<RollerZone, WebRemoval>();

            foreach (var zone in zones)
            {
                var engagedWeb = zone.WebRemovals
                    .FirstOrDefault(r => r.SeriesDomain.TestNumberInclusion(location + zone.Offset, double.NaN) > 0);

                if (engagedWeb != null)
                {
                    engagedRollers.Add(zone, engagedWeb);
                }
            }

            // Fails when fewer than MinEngagedRollers rollers are left clear of removals. Example:
            // 4 rollers, minimum 2, so 3 or more rollers over removals fail (3 > 4 - 2).
            if (engagedRollers.Values.Count > NumRollers - MinEngagedRollers)
            {
                disengagementEvent = new DisengagementEvent(engagedRollers);
                return true;
            }
        }

        disengagementEvent = null;
        return false;
    }
}

/// <summary>
/// One failing sample: each roller over a removal, keyed to the span under it.
/// </summary>
public class DisengagementEvent
{
    public Dictionary<RollerZone, WebRemoval> DisengagedRollers { get; }

    public DisengagementEvent(Dictionary<RollerZone, WebRemoval> disengagedRollers)
    {
        DisengagedRollers = disengagedRollers;
    }

    public string GetMessage()
    {
        var messages = new List<string>();
        foreach (var kvp in DisengagedRollers)
        {
            messages.Add($"R{kvp.Key.Index}: Member {kvp.Value.Member.Name}");
        }

        return string.Join(" | ", messages);
    }

    /// <summary>
    /// One point per span, at its first operation's Location on that member's axis; every span
    /// holds at least one operation from its constructor.
    /// </summary>
    public List<Point3d> GetLocations()
    {
        var locations = new List<Point3d>();
        foreach (var webRemoval in DisengagedRollers.Values)
        {
            var param = webRemoval.Operations.First().Location;
            locations.Add(webRemoval.Member.Axis.PointAtParameter(param));
        }

        return locations;
    }
}

/// <summary>
/// The spans that can fall under one roller, with the roller's index and offset from roller 0; Zone
/// is the current span shifted by that offset.
/// </summary>
public class RollerZone
{
    public int Index { get; }
    public double Offset { get; }
    public Domain Zone { get; }
    public List<WebRemoval> WebRemovals { get; }

    public RollerZone(int index, double offset, Domain zone, IEnumerable<WebRemoval> webRemovals)
    {
        Index = index;
        Offset = offset;
        Zone = zone;
        WebRemovals = webRemovals.ToList();
    }
}

/// <summary>
/// A range of the strip, in strip coordinates, covered by one or more overlapping removal punches
/// on a single member.
/// </summary>
public class WebRemoval
{
    public Member Member { get; }
    public Domain SeriesDomain { get; private set; }
    public List<IOperation> Operations { get; } = new List<IOperation>();

    public WebRemoval(Member member, Domain seriesDomain, IOperation operation)
    {
        Member = member;
        SeriesDomain = seriesDomain;
        Operations.Add(operation);
    }

    public bool Intersects(WebRemoval other)
    {
        return SeriesDomain.DoesIntersect(other.SeriesDomain);
    }

    public bool Intersects(Domain domain)
    {
        return SeriesDomain.DoesIntersect(domain);
    }

    /// <summary>
    /// The new range must overlap; otherwise an InvalidOperationException is thrown and nothing
    /// changes. The span then keeps only the first domain of the union.
    /// </summary>
    public void Add((IOperation Operation, Domain Domain) other)
    {
        if (!other.Domain.DoesIntersect(SeriesDomain))
            throw new InvalidOperationException("Cannot add operation that does not intersect");

        SeriesDomain = Domain.CreateUnion(new[] { SeriesDomain, other.Domain }).First();
        Operations.Add(other.Operation);
    }
}

public class WebRemovalFactory
{
    /// <summary>
    /// Only operations with these names count as removals; their lengths come from the member's
    /// machine.
    /// </summary>
    public List<string> WebRemovalPunchNames { get; set; } = new List<string>(2) { "EndTruss", "Notch" };

    public IWasteTrigger WasteTrigger { get; set; }

    public double KerfLength { get; set; }

    public List<WebRemoval> CreateWebRemovals(IEnumerable<Member> members)
    {
        var webRemovals = new List<WebRemoval>();

        // Strip position where the current member starts; members skipped below add no length.
        var currentLength = 0.0;
        var queue = new Queue<Member>(members);

        while (queue.Count > 0)
        {
            var member = queue.Dequeue();
            if (member.MemberType is not StudMemberType studMemberType) continue;
            if (studMemberType.Machine is not StudMachine studMachine) continue;

            var punchDict = GetRemovalPunchLengths(studMachine);

            var removalOperations = GetRemovalOperations(currentLength, member, punchDict);

            var memberRemovals = GetMemberWebRemovals(member, removalOperations);

            webRemovals.AddRange(memberRemovals);
            currentLength += member.Length;
            currentLength += KerfLength;

            // The gap before the next queued member, of any type, adds the waste plus a second
            // kerf only when the trigger reports a positive amount. Example: length 100, kerf
            // 0.125, waste 2.375, so the next member starts at 102.625.
            if (WasteTrigger != null && queue.Count > 0)
            {
                var waste = WasteTrigger.GetWasteBetween(member, queue.Peek());
                if (waste > 0)
                {
                    currentLength += waste;
                    currentLength += KerfLength;
                }
            }
        }

        // Sorted by start so GetDisengagementEvents only needs to look forward in its queue.
        return webRemovals.OrderBy(w => w.SeriesDomain.Start).ToList();
    }

    private List<WebRemoval> GetMemberWebRemovals(Member member,
        List<(IOperation Operation, Domain Domain)> operations)
    {
        List<WebRemoval> webRemovals = new List<WebRemoval>();
        var queue = new Queue<(IOperation Operation, Domain Domain)>(operations);

        while (queue.Count > 0)
        {
            var current = queue.Dequeue();

            // A removal is merged into the first group it overlaps, and that group then takes in
            // the other groups it now overlaps, so an operation bridging two groups joins them.
            var existing = webRemovals.FirstOrDefault(w => w.Intersects(current.Domain));
            if (existing != null)
            {
                existing.Add(current);
                // The list is copied before removing from webRemovals. Each absorbed span's
                // operations are re-added with that span's whole range, which overlaps existing,
                // so Add does not throw.
                foreach (var other in webRemovals.Where(w => w != existing && w.Intersects(existing.SeriesDomain)).ToList())
                {
                    webRemovals.Remove(other);
                    other.Operations.ForEach(o => existing.Add((o, other.SeriesDomain)));
                }
            }
            else
            {
                var webRemoval = new WebRemoval(member, current.Domain, current.Operation);
                webRemovals.Add(webRemoval);
            }
        }

        return webRemovals;
    }

    /// <summary>
    /// Centres each removal punch at the member's strip start plus Location times member length,
    /// with the punch length around it. Example: start 50, length 100, Location 0.25, punch 2 gives
    /// [74, 76].
    /// </summary>
    private List<(IOperation Operation, Domain Domain)> GetRemovalOperations(double currentLength, Member member,
        Dictionary<string, double> punchDict)
    {
        var operations = new List<(IOperation Operation, Domain Domain)>();

        foreach (var operation in member.Operations)
        {
            if (punchDict.TryGetValue(operation.Name, out var punchLength))
            {
                var punchCenter = currentLength + operation.Location * member.Length;
                var domain = new Domain(punchCenter - (punchLength / 2), punchCenter + (punchLength / 2));

                operations.Add((operation, domain));
            }
        }

        return operations;
    }

    /// <summary>
    /// Names the machine does not have are left out, so operations with those names are ignored;
    /// two entries resolving to the same punch name make Add throw an ArgumentException.
    /// </summary>
    private Dictionary<string, double> GetRemovalPunchLengths(StudMachine studMachine)
    {
        var punchLengths = new Dictionary<string, double>();
        foreach (var name in WebRemovalPunchNames)
        {
            var punch = studMachine.GetOperation(name);
            if (punch != null)
            {
                punchLengths.Add(punch.Name, punch.GetLength());
            }
        }

        return punchLengths;
    }
}
