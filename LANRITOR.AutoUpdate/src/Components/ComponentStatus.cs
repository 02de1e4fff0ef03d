namespace LANRITOR.AutoUpdate.Components
{
    /// <summary>
    /// In this pipeline, various possible component statuses are viewed from the component's perspective
    /// </summary>
    public enum ComponentStatus
    {
        /// <summary>
        /// All is zero and is meant as a filter, not as a real status.
        /// </summary>
        All = 0,
        Installed = 1,
        UpdateAvailable = 2,
        NotInstalled = 3      
    }
}
