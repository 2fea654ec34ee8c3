/*
 * Base for member detail generators: Execute runs the subclass's GenerateDetail only when
 * Condition accepts the member, and Scale passes the factor on to that condition.
 */
using STUDIO.Core.Conditions;
using RenraNex.Model;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Members.DetailGenerators
{
    public abstract class MemberDetail : IComponentDetail<Member>, IScalable
    {
        public virtual ICondition<Member> Condition { get; set; } = new TrueCondition<Member>();

        protected abstract void GenerateDetail(Member member);

        public void Execute(Member member)
        {
            if (Condition.Check(member))
            {
                GenerateDetail(member);
            }
        }

        /// <summary>
        /// Only the condition is scaled here; subclasses override this to scale their own values as
        /// well.
        /// </summary>
        public virtual void Scale(double factor)
        {
            Condition.Scale(factor);
        }
    }
}
