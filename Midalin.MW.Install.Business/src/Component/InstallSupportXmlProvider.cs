using System;
using System.IO;
using System.Xml.Serialization;

namespace Midalin.MW.Install.Business.Component
{
    public class InstallSupportXmlProvider
    {
        private OmIntallSupport _omInstallSupport;

        public OmIntallSupport OmIntallSupportInstance
        {
            get
            {
                return _omInstallSupport;
            }
        }

        public InstallSupportXmlProvider(string supportXml)
        {
            _omInstallSupport = CreateInstance(supportXml);   
        }

        public static OmIntallSupport CreateInstance(string preferenceXml)
        {
            OmIntallSupport omInstallSupport;
            XmlSerializer serializer = new XmlSerializer(typeof(OmIntallSupport));

            using (System.Xml.XmlReader omInstallXmlReader = System.Xml.XmlReader.Create(new StringReader(preferenceXml)))
            {
                omInstallSupport = (OmIntallSupport)serializer.Deserialize(omInstallXmlReader);
            }

            return omInstallSupport;
        }

        public static string GetInstallSupportXmlFromFileSystem(string xmlFilePath)
        {
            string installSupportXml = "";

            using (FileStream fileStream = new FileStream(xmlFilePath, FileMode.Open, FileAccess.Read))
            {
                using (TextReader tr = new StreamReader(fileStream))
                {
                    // get the preference xml
                    installSupportXml = tr.ReadToEnd();
                }
            }

            return installSupportXml;
        }

        public string DownloadUrlRoot
        {
            get
            {
                return OmIntallSupportInstance.ReleaseDownloadUrlRoot;
            }
        }

        public string GetSettingValue(EInstallSupportGroupName groupName, 
                                      EInstallSupportProductName productName, 
                                      EInstallSupportSettingName settingName)
        {
            string value = "";

            foreach (OmIntallSupportGroup supportGroup in OmIntallSupportInstance.Group)
            {
                if (supportGroup.GroupName == groupName)
                {
                    foreach (OmIntallSupportGroupComponent supportComponent in supportGroup.Component)
                    {
                        if (supportComponent.ProductName == productName)
                        {
                            foreach (OmIntallSupportGroupComponentSetting supportSetting in supportComponent.Setting)
                            {
                                if (supportSetting.Name == settingName)
                                {
                                    value = supportSetting.Value;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }

            return value;
        }

        public void SaveSettingValue(EInstallSupportGroupName groupName,
                                     EInstallSupportProductName productName,
                                     EInstallSupportSettingName settingName,
                                     string settingValue)
        {
            foreach (OmIntallSupportGroup supportGroup in OmIntallSupportInstance.Group)
            {
                if (supportGroup.GroupName == groupName)
                {
                    foreach (OmIntallSupportGroupComponent supportComponent in supportGroup.Component)
                    {
                        if (supportComponent.ProductName == productName)
                        {
                            foreach (OmIntallSupportGroupComponentSetting supportSetting in supportComponent.Setting)
                            {
                                if (supportSetting.Name == settingName)
                                {
                                    supportSetting.Value = settingValue;
                                    return;
                                }
                            }
                            return;
                        }
                    }
                    return;
                }
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class OmIntallSupport
    {
        private OmIntallSupportGroup[] groupField;

        private string debugDownloadUrlRootField;

        private string releaseDownloadUrlRootField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Group")]
        public OmIntallSupportGroup[] Group
        {
            get
            {
                return this.groupField;
            }
            set
            {
                this.groupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DebugDownloadUrlRoot
        {
            get
            {
                return this.debugDownloadUrlRootField;
            }
            set
            {
                this.debugDownloadUrlRootField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReleaseDownloadUrlRoot
        {
            get
            {
                return this.releaseDownloadUrlRootField;
            }
            set
            {
                this.releaseDownloadUrlRootField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class OmIntallSupportGroup
    {
        private OmIntallSupportGroupComponent[] componentField;

        private string[] textField;

        private EInstallSupportGroupName groupNameField;

        private bool autoInstallField;

        private bool autoInstallFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Component")]
        public OmIntallSupportGroupComponent[] Component
        {
            get
            {
                return this.componentField;
            }
            set
            {
                this.componentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EInstallSupportGroupName GroupName
        {
            get
            {
                return this.groupNameField;
            }
            set
            {
                this.groupNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AutoInstall
        {
            get
            {
                return this.autoInstallField;
            }
            set
            {
                this.autoInstallField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoInstallSpecified
        {
            get
            {
                return this.autoInstallFieldSpecified;
            }
            set
            {
                this.autoInstallFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class OmIntallSupportGroupComponent
    {
        private OmIntallSupportGroupComponentSetting[] settingField;

        private EInstallSupportProductName productNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Setting")]
        public OmIntallSupportGroupComponentSetting[] Setting
        {
            get
            {
                return this.settingField;
            }
            set
            {
                this.settingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EInstallSupportProductName ProductName
        {
            get
            {
                return this.productNameField;
            }
            set
            {
                this.productNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class OmIntallSupportGroupComponentSetting
    {
        private EInstallSupportSettingName nameField;

        private string valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EInstallSupportSettingName Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
}
