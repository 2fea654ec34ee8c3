/*
 * Exposes the shared core MemberBuilder parameter in this namespace and adds no behaviour of its
 * own.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using Rhino.Geometry;

using STUDIO.Core.Utility.Extensions;

using RenraNex.GH.Core.Params;
using RenraNex.Members;

using System.Windows.Forms;

namespace RenraNexGH.Params
{
    public class MemberBuilder_Param : RenraNex.GH.Core.Params.MemberBuilder_Param
    {
        public MemberBuilder_Param() : base()
        {
        }

    }
}
