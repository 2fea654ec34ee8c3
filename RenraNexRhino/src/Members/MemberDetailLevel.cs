namespace RenraNexRhino.Members
{
    /// <summary>
    /// 构件几何详细程度等级
    /// </summary>
    public enum MemberDetailLevel
    {
        /// <summary>
        /// 物理分析构件表达
        /// </summary>
        Analytical,
        /// <summary>
        /// 构件表达
        /// </summary>
        Member,
        /// <summary>
        /// 构件与构件操作表达
        /// </summary>
        MemberAndOperations,
        /// <summary>
        /// 构件细节与构件所有操作表达
        /// </summary>
        DetailMemberAndOperations,
        // The levels MemberObject, MemberData and GetMemberBrep use.
        None, Simple, Detailed, Full, Brep
    }

    internal static class MemberDetailLevelExtensions
    {
        /// <summary>The mesh detail the visualizer (RenraNex.Rhino.Core.Visualization) draws a level at.</summary>
        public static RenraNex.Rhino.Core.Visualization.MemberMeshDetailLevel ToMeshDetailLevel(this MemberDetailLevel level) => level switch
        {
            MemberDetailLevel.Full or MemberDetailLevel.Brep => RenraNex.Rhino.Core.Visualization.MemberMeshDetailLevel.High,
            MemberDetailLevel.Detailed => RenraNex.Rhino.Core.Visualization.MemberMeshDetailLevel.Medium,
            _ => RenraNex.Rhino.Core.Visualization.MemberMeshDetailLevel.Low,
        };
    }
}
