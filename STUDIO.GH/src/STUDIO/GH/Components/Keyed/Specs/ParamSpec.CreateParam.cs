// The spec's CreateParam, which IParamSpec and PersistentParamSpec call and STUDIO.GH lacks.
using Grasshopper.Kernel;

namespace STUDIO.GH.Components.Keyed.Specs
{
    public partial class ParamSpec<TParam>
    {
        public virtual IGH_Param CreateParam()
        {
            IGH_Param param = new TParam();
            param.Name = Name;
            param.NickName = NickName;
            param.Description = Description;
            param.Access = Access;
            param.Optional = IsOptional || Visibility != ParamVisibility.Required;
            return param;
        }
    }
}
