/*
 * Stud cross-section shapes; LipNotchCondition never requires a lip notch for U.
 */
namespace RenraNex.Members
{
    public enum StudSection
    {
        C,
        U,
        R
    }
}
