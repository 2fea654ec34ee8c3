/*
 * Command that selects, without prompting, every document object that carries MemberData user
 * data. Ids are gathered in one pass over the document and then selected together.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using RenraNex.Rhino.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Utility
{
  public class SelectMembers_Command : Command
  {
    public SelectMembers_Command()
    {
      Instance = this;
    }

    public static SelectMembers_Command Instance { get; private set; }

    public override string EnglishName => "SFSelMembers";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var members = new List<Guid>();

      foreach (var obj in doc.Objects)
      {
        // The discard keeps only the presence check. The data itself is not needed here.
        if (RenraNexUserDataHelpers.TryGetUserData(obj, out MemberData? _))
        {
          members.Add(obj.Id);
        }
      }

      doc.Objects.Select(members);
      return Result.Success;
    }
  }
}
