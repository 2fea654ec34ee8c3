/*
 * Seven strut faces, mirrored around Web, ordered from left lip return to right lip return.
 */
namespace RenraNex.Systems.Strut.Features.Punches
{
    public enum StrutFace
    {
        LeftLipReturn,
        LeftLip,
        LeftFlange,
        Web,
        RightFlange,
        RightLip,
        RightLipReturn
    }
}
