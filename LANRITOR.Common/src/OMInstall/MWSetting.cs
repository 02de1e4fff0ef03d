using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace LANRITOR.Common.OMInstall
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MWSetting
    {

        private MWSettingEntry[] entryField;

        [XmlElementAttribute("Entry")]
        public MWSettingEntry[] Entry
        {
            get
            {
                return this.entryField;
            }
            set
            {
                this.entryField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class MWSettingEntry
    {
        private string keyField;
        private string valueField;

        [XmlAttributeAttribute()]
        public string Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    public class MWSettingEntryString
    {
        public static readonly string UseGlobal = "UseGlobalSettings";
        public static readonly string SCURL = "SCURL";
        public static readonly string SCMessagingURL = "SCMessagingURL";
        public static readonly string PackageType = "PackageType";
        public static readonly string InstallType = "InstallType";
        public static readonly string NewInstallVersion = "NewInstallVersion";
        public static readonly string TemplateGuid_Setup = "TemplateGuid_Setup";
        public static readonly string TemplateGuid_Hotfix = "TemplateGuid_Hotfix";
        public static readonly string InstallationID = "InstallationID";
        public static readonly string CustomerGuid = "CustomerGuid";
        public static readonly string HostedInstall = "HostedInstall";
        public static readonly string VarDomainName = "VarDomainName";
        public static readonly string IsSecondaryPackageLocal = "IsSecondaryPackageLocal";
        public static readonly string CustomerContact_Name = "CustomerContact_Name";
        public static readonly string CustomerContact_Address = "CustomerContact_Address";
        public static readonly string CustomerContact_Phone = "CustomerContact_Phone";
        public static readonly string CustomerContact_Email = "CustomerContact_Email";
        public static readonly string VarContact_Name = "VarContact_Name";
        public static readonly string VarContact_Address = "VarContact_Address";
        public static readonly string VarContact_Phone = "VarContact_Phone";
        public static readonly string VarContact_Email = "VarContact_Email";
    }
}
