namespace LANRITOR.Common.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("LANRITOR.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Contains
        {
            get { return ResourceManager.GetString("Contains", resourceCulture); }
        }

        internal static string DirNotReady
        {
            get { return ResourceManager.GetString("DirNotReady", resourceCulture); }
        }

        internal static string DoesNotContain
        {
            get { return ResourceManager.GetString("DoesNotContain", resourceCulture); }
        }

        internal static string FileAccessTimedOut
        {
            get { return ResourceManager.GetString("FileAccessTimedOut", resourceCulture); }
        }

        internal static string FileSystemAccessTimedOut
        {
            get { return ResourceManager.GetString("FileSystemAccessTimedOut", resourceCulture); }
        }

        internal static string Invalid
        {
            get { return ResourceManager.GetString("Invalid", resourceCulture); }
        }

        internal static string InvalidCredentialAlert_Device
        {
            get { return ResourceManager.GetString("InvalidCredentialAlert_Device", resourceCulture); }
        }

        internal static string InvalidCredentialAlert_Site
        {
            get { return ResourceManager.GetString("InvalidCredentialAlert_Site", resourceCulture); }
        }

        internal static string MatchCase
        {
            get { return ResourceManager.GetString("MatchCase", resourceCulture); }
        }

        internal static string MatchWholeWord
        {
            get { return ResourceManager.GetString("MatchWholeWord", resourceCulture); }
        }

        internal static string Multiline
        {
            get { return ResourceManager.GetString("Multiline", resourceCulture); }
        }

        internal static string OmDmPackagesDirectoryTimedOut
        {
            get { return ResourceManager.GetString("OmDmPackagesDirectoryTimedOut", resourceCulture); }
        }

        internal static string Singleline
        {
            get { return ResourceManager.GetString("Singleline", resourceCulture); }
        }

        internal static string UseRegularExpression
        {
            get { return ResourceManager.GetString("UseRegularExpression", resourceCulture); }
        }

        internal static string Valid
        {
            get { return ResourceManager.GetString("Valid", resourceCulture); }
        }

        internal static string WithOptions
        {
            get { return ResourceManager.GetString("WithOptions", resourceCulture); }
        }
    }
}
