// Face operations on a DCEL: extract a face into its own PSub, mark a face void.
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.DoublyConnectedEdgeList.Operations
{
    /// <summary>Makes 2-D faces for the face operations (the PSub face kind).</summary>
    public class FaceBuilder2d
    {
    }

    /// <summary>Extracts one face (with its holes) into a new PSub, keeping its ids.</summary>
    public class ExtractFace<TP, TL, TV, TH, TF>
    {
        public PSub PSub { get; }
        public Guid FaceId { get; }
        public FaceBuilder2d FaceBuilder { get; }

        public ExtractFace(PSub psub, Guid faceId, FaceBuilder2d faceBuilder)
        {
            PSub = psub;
            FaceId = faceId;
            FaceBuilder = faceBuilder;
        }

        public PSub Execute() => PSub.Faces[FaceId].ToPSub();
    }

    /// <summary>Marks a face of the given subdivision void (in place).</summary>
    public class VoidFace<TP, TL>
    {
        public Dcel<TP, TL> Dcel { get; }
        public Guid FaceId { get; }
        public FaceBuilder2d FaceBuilder { get; }

        public VoidFace(Dcel<TP, TL> dcel, Guid faceId, FaceBuilder2d faceBuilder)
        {
            Dcel = dcel;
            FaceId = faceId;
            FaceBuilder = faceBuilder;
        }

        public void Execute()
        {
            if (Dcel is PSub psub && psub.TryGetFace(FaceId, out var face)) face.IsVoid = true;
        }
    }
}
