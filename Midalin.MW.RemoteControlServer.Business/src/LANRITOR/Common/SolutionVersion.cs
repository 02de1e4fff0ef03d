namespace LANRITOR.Common.SolutionVersion
{
    /// <summary>
    /// The version AssemblyInfo.cs stamps on this assembly: the product version of the solution
    /// (046's MWComponentInfo.MWComponentProductVersion).
    /// </summary>
    internal static class Version
    {
        public const string ApplicationVersion = "23.3.0.20";
    }
}
