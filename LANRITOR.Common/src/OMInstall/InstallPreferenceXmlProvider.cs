using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text;

namespace LANRITOR.Common.OMInstall
{
    /// <summary>
    /// this class provides a centralized place for managing Install Preference Xml.
    /// </summary>
    public class InstallPreferenceXmlProvider
    {
        private OmIntallPreference _omInstallPreference;
        public OmIntallPreference OmIntallPreferenceInstance
        {
            get { return _omInstallPreference; }
        }

        public InstallPreferenceXmlProvider(string preferenceXml)
        {

            _omInstallPreference = CreateInstance(preferenceXml);
        }

        public string PreferenceVersion
        {
            get
            {   return this.OmIntallPreferenceInstance.Version;
            }
        }

        public bool IsDownloadedFromSC
        {
            get
            {
                return this.OmIntallPreferenceInstance.DownloadedFromSC;
            }
            set
            {
                this.OmIntallPreferenceInstance.DownloadedFromSC = value;
            }
        }


        public bool IsHosted
        {
            get
            {
                string isHosted = this.GetSettingValue(EComponentProductName.OM, EComponentSettingName.IsHosted);
                return !String.IsNullOrEmpty(isHosted) && Convert.ToBoolean(isHosted);
            }
            set
            {
                this.SaveSettingValue(EComponentProductName.OM, EComponentSettingName.IsHosted, value.ToString());
            }
        }

        public string VarDomainName
        {
            get
            {
                return this.GetSettingValue(EComponentProductName.OM, EComponentSettingName.VarDomainName);
            }
            set
            {
                this.SaveSettingValue(EComponentProductName.OM, EComponentSettingName.VarDomainName, value);
            }
        }

        public string SCMessagingUrl
        {
            get
            {
                return this.GetSettingValue(EComponentProductName.OM, EComponentSettingName.SCMessagingUrl);
            }
            set
            {
                this.SaveSettingValue(EComponentProductName.OM, EComponentSettingName.SCMessagingUrl, value);
            }
        }

        public bool IsAutoInstallEnabled(EComponentProductName productName)
        {
            bool isAutoInstall = false;
            foreach (OmIntallPreferenceComponent component in this.OmIntallPreferenceInstance.Component)
            {
                if (component.ProductName == productName)
                {
                    isAutoInstall = Convert.ToBoolean( component.AutoInstall);
                    break;
                }
            }

            return isAutoInstall; 
        }

        public void EnalbeAutoInstall(EComponentProductName productName, bool enableOrDisable)
        {
            foreach (OmIntallPreferenceComponent component in this.OmIntallPreferenceInstance.Component)
            {
                if (component.ProductName == productName)
                {
                    component.AutoInstall = Convert.ToBoolean(enableOrDisable.ToString());
                    break;
                }
            }

        }
        

        public static OmIntallPreference CreateInstance(string preferenceXml)
        {
            OmIntallPreference installPreference;

            XmlSerializer serializer = new XmlSerializer(typeof(OmIntallPreference));

            using (XmlReader reader = XmlReader.Create(new StringReader(preferenceXml)))
            {
                installPreference = (OmIntallPreference)serializer.Deserialize(reader);
            }

            return installPreference;
        }

        public void CreatePreferenceXmlFile(string xmlFilePath)
        {
            using (FileStream fs = new FileStream(xmlFilePath, FileMode.Create))
            {
                using (TextWriter tw = new StreamWriter(fs, System.Text.Encoding.Unicode))
                {
                    tw.Write(this.ToXmlString());
                }
            }
        }

        public string ToXmlString()
        {
            using (StringWriter writer = new StringWriter())
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(OmIntallPreference));

                serializer.Serialize(writer, this.OmIntallPreferenceInstance);

                return writer.ToString();
            }
        }


        public static string GetOMInstallPreferenceXmlFromFileSystem( string xmlFilePath )
        {
            string preferenceXml = "";
            using ( FileStream fs = new FileStream(xmlFilePath, FileMode.Open, FileAccess.Read) )
            using ( TextReader tr = new StreamReader(fs) )
            {
                preferenceXml = tr.ReadToEnd();
            }
            return preferenceXml;
        }


        public string GetSettingValue(EComponentProductName productName, EComponentSettingName settingName)
        {
            string settingValue = "";
            foreach (OmIntallPreferenceComponent component in this.OmIntallPreferenceInstance.Component)
            {
                if (component.ProductName == productName)
                {
                    foreach (OmIntallPreferenceComponentSetting setting in component.Setting ?? new OmIntallPreferenceComponentSetting[0])
                    {
                        if (setting.Name == settingName)
                        {
                            settingValue = setting.Value;
                            break;
                        }
                    }
                    break;
                }
            }

            return settingValue;
        }

        public void SaveSettingValue(EComponentProductName productName, 
            EComponentSettingName settingName, string settingValue)
        {

            foreach (OmIntallPreferenceComponent component in this.OmIntallPreferenceInstance.Component)
            {
                if( component.ProductName == productName )
                {
                    bool isUpdated = false;
                    if (component.Setting == null)
                    {
                        component.Setting = new OmIntallPreferenceComponentSetting[0];
                    }
                    foreach (OmIntallPreferenceComponentSetting setting in component.Setting)
                    {
                        if (setting.Name == settingName)
                        {
                            setting.Value = settingValue;
                            isUpdated = true;
                            break;
                        }
                    }
                    if (isUpdated)
                    {
                        break;
                    }
                    //add a new setting into array
                    //since it is auto-generated xml support class....use long approach
                    OmIntallPreferenceComponentSetting[] newSettingList = 
                        new OmIntallPreferenceComponentSetting[component.Setting.Length+ 1];
                    int i = 0;
                    foreach (OmIntallPreferenceComponentSetting setting in component.Setting)
                    {
                        newSettingList[i] = setting;
                        i++;
                    }
                    newSettingList[newSettingList.Length-1] = new OmIntallPreferenceComponentSetting {
                        Name = settingName, Value = settingValue};

                    component.Setting = newSettingList;
                    break;
                }
            }
        }

   
        
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class OmIntallPreference
    {

        private OmIntallPreferenceComponent[] componentField;

        private string versionField;

        private bool downloadedFromSCField;

        [System.Xml.Serialization.XmlElementAttribute("Component")]
        public OmIntallPreferenceComponent[] Component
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DownloadedFromSC
        {
            get
            {
                return this.downloadedFromSCField;
            }
            set
            {
                this.downloadedFromSCField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class OmIntallPreferenceComponent
    {

        private OmIntallPreferenceComponentSetting[] settingField;

        private EComponentProductName productNameField;

        private bool autoInstallField;

        [System.Xml.Serialization.XmlElementAttribute("Setting")]
        public OmIntallPreferenceComponentSetting[] Setting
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EComponentProductName ProductName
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class OmIntallPreferenceComponentSetting
    {

        private EComponentSettingName nameField;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EComponentSettingName Name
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
