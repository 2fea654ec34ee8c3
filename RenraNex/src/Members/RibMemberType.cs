/*
 * Describes a flat rib section through its width and height, named from those values unless a name
 * is given. Before a member is used, UpdateMemberOperations recomputes each RibStandoff in both
 * its user and its connection operations, which rebuilds each standoff's outline from the member's
 * current axis. The label plane and scaling follow the same pattern as other member types, but
 * Profile is never assigned here and stays null unless set from outside.
 */
using RenraNex.Operations.RibOperations;
using STUDIO.Core.Geometry;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Members
{
    public class RibMemberType : MemberType
    {      
        public override double Width { get; set; } = 3;
        public override double Height { get; set; } = 0.25;
        public override ICurve Profile { get; set; }

        public RibMemberType() 
        {
            // Runs after the property initializers, so the defaults give "Rib" + 3 + "x" + 0.25,
            // formatted by the current culture's number rules.
            Name = "Rib" + Width.ToString() + "x" + Height.ToString();
        }

        public RibMemberType(double width, double height, string name = "")
        {           
            Width = width;
            Height = height;
            // Only the empty string triggers the generated name; passing null sets Name to null.
            if(name == "")
                Name = "Rib" + Width.ToString() + "x" + Height.ToString();
            else
                Name = name;            
        }

        public override void UpdateMemberOperations(Member member)
        {
            // Update User Operations
            var ribOps = member.UserOperations.Where(op => op is RibStandoff);
            foreach (var op in ribOps)
            {
                var ribOp = op as RibOperation;
                ribOp?.Compute();
            }

            ribOps = member.ConnectionOperations.Where(op => op is RibStandoff);
            foreach(var op in ribOps)
            {
                var ribOp = op as RibOperation;
                ribOp?.Compute();
            }
        
        }

        public override Plane GetMemberLabelPlane(Member member)
        {
            var normal = member.Axis.DirectionAtParameter(0).Cross(member.Normal).Normalized();
            // Offsets the label origin by half the rib width along the side direction, placing it
            // on the rib's outer face at the axis start.
            var offset = normal * Width / 2f;

            var origin = member.Axis.Start + offset;
            var zDir = member.Normal;
            var xDir = zDir.Cross(normal);
            return new Plane(origin, xDir, zDir);
        }

        public override void Scale(double factor)
        {
            this.Width *= factor;
            this.Height *= factor;         
            // Width and Height are scaled, but RibStandoff operations on the member are not
            // touched here; their Location is scaled only through their own Scale.
            this.Profile?.Scale(factor);
        }
    }
}
