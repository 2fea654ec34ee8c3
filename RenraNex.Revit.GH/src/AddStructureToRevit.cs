/*
 * Grasshopper component that creates Revit elements for each member of an input structure and
 * outputs them as a list. SolveDerived reads the structure and the Run flag, and stops early
 * unless Run is true and the inputs have no errors. It opens one TransactionSession on the
 * document and resolves IRevitFamilyService from RenraNexServices, which the assembly priority
 * loader fills. Each member is wrapped in an AddMemberInstance command and run through that
 * session, and the elements each command reports are gathered in order.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.Interop.Members;
using RenraNex.Revit.Services.Families.Abstractions;
using RenraNex.Revit.GH.Components.Base;
using STUDIO.Revit.Transactions;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.GH.Components;
using System.Linq;
using RenraNex.Services;
using System.Collections.Generic;
using System;

namespace RenraNex.Revit.GH
{
    public class AddStructureToRevit : RevitDocumentComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("4e161397-e636-4969-af7b-6d9c05e11aca");


        public AddStructureToRevit()
          : base("Add Structure to Revit", "StrucAdd",
              "Adds structure geometry to revit", "RenraNex.Revit", "Elements")
        {
        }


        protected override void RegisterDerivedInputParams(STUDIO.GH.Components.Keyed.ParamRegistry registry)
        {
            registry.AddStructure("Structure", "S", "Structure to add to Revit");

            // Run is optional and defaults to false, so connecting a structure alone writes
            // nothing to the Revit model until Run is set to true.
            registry.AddBoolean("Run", "R", "Trigger to run the component")
              .Optional()
              .WithDefault(false);
        }

        protected override void RegisterOutputSpecs(STUDIO.GH.Components.Keyed.ParamRegistry registry)
        {
            registry.AddElement("Elements", "E", "Created elements").AsList();
        }

        protected override void SolveDerived(STUDIO.GH.Components.Keyed.ParamAccess access, Document doc)
        {
            var structure = access.Structure("Structure").Get(false);
            var run = access.Boolean("Run").Or(false);
            if (run == false) 
                return;

            // This check runs only after Run is true, so input errors stop the write before any
            // transaction is opened.
            if (access.HasErrors) 
                return;

            // A single session covers every member, and the using declaration disposes it when
            // SolveDerived returns.
            using var session = new TransactionSession(doc, "Get Framing Data");
            var service = RenraNexServices.Get<IRevitFamilyService>();

            var createdElements = new List<Element>();
            foreach (var member in structure.Members)
            {
                var addCmd = new AddMemberInstance(service, member);
                session.Run(addCmd);

                // The created elements are read only after session.Run has executed the command.
                createdElements.AddRange(addCmd.GetCreatedElements());
            }

            // Each Revit Element is wrapped in a GH_Element so it can flow out as Grasshopper
            // data.
            access.SetOutputList("Elements", createdElements.Select(e => new GH_Element(e)));
        }
    }
}
