namespace LANRITOR.OM.Desktop
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OMDesktopResource
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OMDesktopResource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource", typeof(OMDesktopResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string allowDenyStr
        {
            get
            {
                return ResourceManager.GetString("allowDenyStr", resourceCulture);
            }
        }

        internal static string omActionFailedTitle
        {
            get
            {
                return ResourceManager.GetString("omActionFailedTitle", resourceCulture);
            }
        }

        internal static string omActionMailFailedMessage
        {
            get
            {
                return ResourceManager.GetString("omActionMailFailedMessage", resourceCulture);
            }
        }

        internal static string omConnectedToScStr
        {
            get
            {
                return ResourceManager.GetString("omConnectedToScStr", resourceCulture);
            }
        }

        internal static string omControlPanelDesStr
        {
            get
            {
                return ResourceManager.GetString("omControlPanelDesStr", resourceCulture);
            }
        }

        internal static string omDefaultToolTipStr
        {
            get
            {
                return ResourceManager.GetString("omDefaultToolTipStr", resourceCulture);
            }
        }

        internal static string omDwnStr
        {
            get
            {
                return ResourceManager.GetString("omDwnStr", resourceCulture);
            }
        }

        internal static string omHappyToolTipStr
        {
            get
            {
                return ResourceManager.GetString("omHappyToolTipStr", resourceCulture);
            }
        }

        internal static string omNotconnectedToScStr
        {
            get
            {
                return ResourceManager.GetString("omNotconnectedToScStr", resourceCulture);
            }
        }

        internal static string omOffSiteStr
        {
            get
            {
                return ResourceManager.GetString("omOffSiteStr", resourceCulture);
            }
        }

        internal static string omOnSiteStr
        {
            get
            {
                return ResourceManager.GetString("omOnSiteStr", resourceCulture);
            }
        }

        internal static string omRASActiveStr
        {
            get
            {
                return ResourceManager.GetString("omRASActiveStr", resourceCulture);
            }
        }

        internal static string omRASNotActiveStr
        {
            get
            {
                return ResourceManager.GetString("omRASNotActiveStr", resourceCulture);
            }
        }

        internal static string omSadToolTipStr
        {
            get
            {
                return ResourceManager.GetString("omSadToolTipStr", resourceCulture);
            }
        }

        internal static string omTicketConfirmFailureStr
        {
            get
            {
                return ResourceManager.GetString("omTicketConfirmFailureStr", resourceCulture);
            }
        }

        internal static string omTicketConfirmSuccessStr
        {
            get
            {
                return ResourceManager.GetString("omTicketConfirmSuccessStr", resourceCulture);
            }
        }

        internal static string omTicketConfirmTitleStr
        {
            get
            {
                return ResourceManager.GetString("omTicketConfirmTitleStr", resourceCulture);
            }
        }

        internal static string omTicketDeviceUrlStr
        {
            get
            {
                return ResourceManager.GetString("omTicketDeviceUrlStr", resourceCulture);
            }
        }

        internal static string omTicketMissingDataStr
        {
            get
            {
                return ResourceManager.GetString("omTicketMissingDataStr", resourceCulture);
            }
        }

        internal static string omTicketMissingDataTitleStr
        {
            get
            {
                return ResourceManager.GetString("omTicketMissingDataTitleStr", resourceCulture);
            }
        }

        internal static string omTicketUserIdStr
        {
            get
            {
                return ResourceManager.GetString("omTicketUserIdStr", resourceCulture);
            }
        }

        internal static string omTicketUserInputStr
        {
            get
            {
                return ResourceManager.GetString("omTicketUserInputStr", resourceCulture);
            }
        }

        internal static string omUpStr
        {
            get
            {
                return ResourceManager.GetString("omUpStr", resourceCulture);
            }
        }

        internal static string omUserConsentTextStr
        {
            get
            {
                return ResourceManager.GetString("omUserConsentTextStr", resourceCulture);
            }
        }

        internal static string omUserConsentTitleStr
        {
            get
            {
                return ResourceManager.GetString("omUserConsentTitleStr", resourceCulture);
            }
        }
    }
}
