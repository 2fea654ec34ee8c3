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
        DetailMemberAndOperations
    }
}
