/*
 * Builds a member type from a name and a profile curve, taking its width and height from the X and
 * Y sizes of the profile's bounding box in the world XY plane.
 */
using STUDIO.Core.Geometry;
using RenraNex.Projects;

namespace RenraNex.Members
{
    public class GenericMemberType : MemberType
    {
        public GenericMemberType(string name, ICurve profile)
        {
            Name = name;
            // Profile must be assigned before the dimension lookup below, because
            // GetProfileDimensions reads it.
            Profile = profile;
            (double width, double height) = GetProfileDimensions();

            Width = width;
            Height = height;
        }

        private (double width, double height) GetProfileDimensions()
        {
            Box box = Profile.GetBoundingBox(Plane.XY);
            double unit = RenraNexProject.ActiveProject.DistanceTolerance;

            // The check uses the active project's distance tolerance both ways. With a tolerance
            // of 0.001, a box with Z from -0.0005 to 0.0008 passes, while one reaching Z 0.002
            // throws.
            if (box.Z.Min < -unit || box.Z.Max > unit)
            {
                throw new System.InvalidOperationException("Profile must be planar in the XY plane.");
            }

            double width = box.X.Size;
            double height = box.Y.Size;

            // Bounding box dimensions (width = X size, height = Y size)
            return (width, height);
        }
    }
}
