using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters
{
    [Serializable]
    [JsonDerivedType(typeof(SetLength),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters.SetLength")]
    public class SetLength : StudExtendableAxisAdjuster
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        public double Length { get; set; }


        // Constructors

        public SetLength(double length)
        {
            Length = length;
        }


        // Methods

        protected override double GetExtension(Member member, Connection connection)
        {
            // A negative result shortens the member. For example, Length 2400 on a 2500 member
            // gives -100.
            return Length - member.Length;
        }
        public override void Scale(double factor)
        {
            Length *= factor;
            base.Scale(factor);
        }
    }
}
