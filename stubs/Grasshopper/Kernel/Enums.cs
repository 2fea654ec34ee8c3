// Stand-in for Grasshopper (Grasshopper is not available here): the kernel enumerations.
namespace Grasshopper.Kernel
{
    [Flags]
    public enum GH_Exposure
    {
        hidden = -1,
        primary = 2,
        secondary = 4,
        tertiary = 8,
        quarternary = 16,
        quinary = 32,
        senary = 64,
        septenary = 128,
        octonary = 256,
        obscure = 65536,
    }

    public enum GH_ParamAccess { item, list, tree }
    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }
    public enum GH_ParameterSide { Input, Output }
    public enum GH_GetterResult { success, cancel }
    public enum GH_LoadingInstruction { Proceed, Abort }
}

namespace Grasshopper.Kernel.Data
{
    public enum GH_SimplificationMode { None, CollapseLeadingOverlaps, CollapseAllOverlaps }
}

namespace Grasshopper.Kernel.Special
{
    public enum GH_ValueListMode { CheckList, DropDown }
}

namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel { Groups, Wires, Objects }
    public enum GH_ObjectResponse { Ignore, Capture, Release, Handled }
    /// <summary>
    /// Only two palettes are declared in this stub, while Grasshopper's GH_Palette has more, such
    /// as Error.
    /// </summary>
    public enum GH_Palette { Normal, Warning }
}
