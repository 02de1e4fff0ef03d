namespace LANRITOR.Common.AttributeBasedAlert
{
    /// <summary>
    ///  The alert source type broken down by the subject
    /// 1- System or Site
    /// 2- PolicyModule
    /// 3- Website
    /// 4- AutomatedTask
    /// </summary>
    public enum AlertSubjectType : byte
    {
        /// <summary>
        /// Numbering starts at 1; the remaining members follow implicitly as 2, 3 and 4.
        /// </summary>
        SystemOrSite = 1,
        PolicyModule,
        Website,
        AutomatedTask
    }
}
