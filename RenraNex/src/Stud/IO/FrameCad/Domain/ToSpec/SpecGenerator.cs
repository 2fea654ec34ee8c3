/*
 * Turns domain members into a FrameCAD XML spec. Members are grouped by assembly, and each group
 * goes to the first layout strategy that accepts it. The resulting frames are collected into a
 * single plan, and the spec's units follow the requested export length units.
 */
using RenraNex.Assemblies;
using RenraNex.IO.Export;
using RenraNex.Members;
using RenraNex.Stud.IO.FrameCad.Domain.Abstractions;
using RenraNex.Stud.IO.FrameCad.Spec;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec;

/// <summary>
/// Every strategy gets this same instance, and its Frames list grows as each assembly group is laid
/// out.
/// </summary>
public record SpecGenArgs
  (StickRef StickRef,
   EnvelopeRef EnvelopeRef,
   List<FrameSpec> Frames) { }

/// <summary>
/// Converts domain object to XmlSpec.
/// </summary>
public class SpecGenerator : IDomainToSpec {

  public List<IFrameSpecStrategy> LayoutStrategies { get; set; }

  public SpecGenerator(List<IFrameSpecStrategy> layoutStrategies) { LayoutStrategies = layoutStrategies; }

  /// <summary>
  /// Convert the input members into a FrameCadXmlSpecification.
  /// </summary>
  public FrameCadXmlSpec Create(
    IEnumerable<Member> members,
    LengthUnits exportUnits,
    FabExportOptions exportOptions) {

    StickRef stickRef = StickRef.Centre;     // the FrameCAD 'stick reference'
    EnvelopeRef envelopeRef = EnvelopeRef.Centre; // the member point linked to the Envelope

    SpecGenArgs args = new SpecGenArgs(stickRef, envelopeRef, []);

    var assemblyGroup = members.GroupBy(m => m.Assembly);

    foreach (var group in assemblyGroup) {

      // The list is searched front to back and the first match wins, so the order of strategies
      // matters. If no strategy accepts a group, the whole export fails.
      var layoutStrategy = LayoutStrategies.FirstOrDefault(s => s.CanLayout(group, args)) ?? throw new IndexOutOfRangeException("No valid frame layout strategy could be found for group");

      FrameSpec frameSpec = layoutStrategy.Layout(group, args);

      args.Frames.Add(frameSpec);
    }

    string planName = exportOptions.GetGroupName(members);

    return new() {
      Name = planName,
      Plans =
        [new PlanSpec()
        {
          // The plan and the top-level spec share one name taken from the export options.
          Name = planName,
          Frames = args.Frames
        }],
      Units = exportUnits switch {
        LengthUnits.Inches => XmlUnits.Imperial,
        LengthUnits.Millimeters => XmlUnits.Metric,
        _ => throw new InvalidOperationException("FrameCAD export units must be inches and millimeters."),
      },
      EnvelopeRef = EnvelopeRef.Centre,
      StickRef = StickRef.Centre,
      DateDrawn = DateTime.Now
    };
  }
}
