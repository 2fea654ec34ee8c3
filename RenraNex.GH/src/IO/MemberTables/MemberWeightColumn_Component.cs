/*
 * Builds a MemberWeightColumn from three optional inputs: units, a format string and a suffix.
 * GetColumn reads each input by its registered name and falls back to the same defaults the
 * registry declares, so a missing value and a default value produce the same column.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Geometry.Units;
using STUDIO.GH.Components.Keyed;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.Members;

namespace RenraNex.GH.IO.MemberTables
{
    public class MemberWeightColumn_Component : MemberColumnComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.obscure;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid( "429d2a3e-ed6b-4af6-ae90-5a4170da09b3" );

        public MemberWeightColumn_Component() : base( "Member Weight Column", "Weight", "Column of member weight", "RenraNex", "06_IO" )
        {
        }

        protected override void RegisterColumnInputParams( ParamRegistry registry )
        {
            // Format and Suffix can be removed from the component, but Units cannot.
            registry.AddEnum< WeightUnits >( "Units", "U", "Weight units" ).Optional().WithDefault( "Pounds" );
            registry.AddText( "Format", "F", "Format string" ).Optional().Removable().WithDefault( "N2" );
            registry.AddText( "Suffix", "S", "Suffix to append to the weight value (e.g. ' lbs')" ).Optional().Removable().WithDefault( "" );
        }

        protected override ITableColumn< Member, MemberScheduleArgs > GetColumn( ParamAccess access )
        {
            // The names "Units", "Format" and "Suffix" must match the registered names above. Each
            // Or fallback repeats the registry default: Pounds, N2 and an empty suffix.
            WeightUnits units = access.Enum< WeightUnits >( "Units" ).Or( WeightUnits.Pounds );
            string format = access.Text( "Format" ).Or( "N2" );
            string suffix = access.Text( "Suffix" ).Or( "" );
            return new MemberWeightColumn( units, format, suffix );
        }
    }
}
