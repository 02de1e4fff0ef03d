namespace LANRITOR.Common.Configuration
{
    using System;
	using System.Collections.Specialized;
	using System.Configuration;
	using System.IO;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using System.Security;
	using System.Text;
	using System.Threading;

	using Microsoft.Win32;

	using System.Xml;

	/// <summary>
	/// This is a class that allows access to the MW configuration settings.
	/// The Windows registry is used to find the location of the configuration
	/// file.
	/// </summary>
    [Serializable]
	public class Configurator : IConfigurator
	{		
		private const string		CONFIGURATION_ELEMENT	= "configuration";
		private const string		CONFIGSECTION_ELEMENT	= "configSections";
		private const string		CONFIGFILENAME			= "MWExpertSystem.exe.config";
		/// <summary>
		/// Used in situations where we are given the location of a configurator and we just have the folder, not the actual exe path
		/// </summary>
		public static string MWExpertSystemConfigPathOverride;

		private string				m_configFileName;
		[NonSerialized]
		private Assembly			m_callingAssembly;
		[NonSerialized]
		private System.Xml.XmlDocument doc; 

        /// <summary>
        /// Constructor.
        /// </summary>
		public Configurator()
		{
			m_callingAssembly = Assembly.GetCallingAssembly();
			m_configFileName = GetMwConfigurationConfigPath();

			doc = new System.Xml.XmlDocument();
			doc.Load(m_configFileName);
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public Configurator(string path)
		{
			m_configFileName = path;

			doc = new System.Xml.XmlDocument();
			doc.Load(m_configFileName);
		}

        /// <summary>
        /// Reloads the configuration document after deserialization.
        /// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			doc = new System.Xml.XmlDocument();
			doc.Load(m_configFileName);
		}

        /// <summary>
        /// Returns the file path to the MW configuration file.
        /// </summary>
        /// <returns></returns>
        private string GetMwConfigurationConfigPath()
        {
            string path = null;

            // If a path is explicitly passed in then use that
			if (!String.IsNullOrEmpty(MWExpertSystemConfigPathOverride))
			{
				return MWExpertSystemConfigPathOverride;
			}

			RegistryKey localMachineRk = null;
			RegistryKey systemRk = null;
			RegistryKey currentControlSetRk = null;
			RegistryKey mwExpertSystemRk = null;

            try
            {
                localMachineRk = Registry.LocalMachine.OpenSubKey("System");
                systemRk = localMachineRk.OpenSubKey("CurrentControlSet");
                currentControlSetRk = systemRk.OpenSubKey("Services");

				try
				{
					//a first chance exception may occur if MWExpertSystem is not registered as a service
					mwExpertSystemRk = currentControlSetRk.OpenSubKey("MWExpertSystem");
				}
				catch(System.Security.SecurityException)
				{
					//permissions not an issue
				}
				

                //if this Configurator class is instantiated from some executable other than MWExpertSystem.exe  
                //we use slightly different logic because we don't know the full path of the assembly of the executable
				if (mwExpertSystemRk == null)
				{
					path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), CONFIGFILENAME);
					if (!File.Exists(path))
					{
						//if not MWExpertSystem.exe see if we are running from an EXE.  Just pretend an
						//EXE is in the path by using the "entry" assembly
						if (Assembly.GetEntryAssembly() != null && File.Exists((path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), CONFIGFILENAME))))
						{
							//okay, we've found one
						}
						else if (m_callingAssembly != null && File.Exists((path = Path.Combine(Path.GetDirectoryName(m_callingAssembly.Location), CONFIGFILENAME))))
						{
							//found next to the calling assembly; this may not be correct if the EXE is more than one level up
						}
						else
						{
							string msg = "Cannot locate the MWExpertSystem.exe.config file.  MWExpertSystem.exe must be installed in order for the file to be present.";
							throw new ConfigurationErrorsException(msg);
						}
					}
				}
				else
                {
                    path = mwExpertSystemRk.GetValue("ImagePath").ToString().Trim('"') + ".config";
                }
            }
            catch (ConfigurationErrorsException)
            {
                throw;
            }
            catch (Exception ex)
            {
                //other errors while locating the file are reported as a configuration error
                throw new ConfigurationErrorsException("Cannot locate the MWExpertSystem.exe.config file.", ex);
            }
            finally
            {
				if (mwExpertSystemRk != null)
				{
					mwExpertSystemRk.Close();
				}
                currentControlSetRk.Close();
                systemRk.Close();
                localMachineRk.Close();
            }

            return path;
        }

        /// <summary>
        /// Gets all key/value pairs from the specified section of the 
        /// configuration file.
        /// </summary>
        /// <param name="sectionName">The full path of the section expressed as XPath.  Example:  MW/Logging/LogFile </param>
        /// <returns>An instance of NameValueCollection that represents the key/value pairs
        /// in the section specified.  Null is returned if the section specified does not exist.</returns>
		public NameValueCollection GetSection(string sectionName)
		{
			NameValueCollection config = null;
			string				sectionElement = null;
			string				sectionGroupElement = null;			
			string[]			sectionPath = sectionName.Split(new char[] { '/' }, 2);

			sectionElement = sectionPath[0];
			sectionGroupElement = sectionPath[1];
			
			if(doc.HasChildNodes && doc[CONFIGURATION_ELEMENT].GetElementsByTagName(sectionElement).Count != 0)
			{
				System.Xml.XmlElement element = doc[CONFIGURATION_ELEMENT][sectionElement];
				if(element.HasChildNodes && element.GetElementsByTagName(sectionGroupElement).Count != 0)
				{
					System.Xml.XmlElement subelement = element[sectionGroupElement];					
					if(subelement.HasChildNodes && subelement.GetElementsByTagName("add").Count != 0)
					{
						XmlNodeList nodeList = subelement.GetElementsByTagName("add");
						config = new NameValueCollection(nodeList.Count);
						foreach (XmlNode node  in nodeList)
						{
							XmlElement element2 = (XmlElement)node;
							string key = element2.GetAttribute("key");
							string val = element2.GetAttribute("value");
							config.Add(key, val);
						}
					}
					else
					{
						//this means that the section really does exists, but contains no keys;
						config = new NameValueCollection(0);
					}

					if(config == null)
						throw new NullReferenceException("Unexpected value config == null.");
						 				
				}
			}

			return config;
		}

        /// <summary>
        /// Sets the specified section in this configuration
        /// </summary>
        /// <param name="sectionName">The full path of the section expressed as XPath.  Example:  MW/Logging/LogFile</param>
        /// <param name="section">An instance of NameValueCollection with all of the key/value pairs for the section.</param>
        /// <returns>0 if no errors occur</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public int SetSection(string sectionName, NameValueCollection section)
		{
			bool sectionGroupElementFound = false;
			bool sectionElementFound = false;

			string sectionElementName = null;
			string sectionGroupElementName = null;
			XmlElement sectionElement = null;
			XmlElement sectionGroupElement = null;

			XmlNodeList sectionElements = null;
			XmlNodeList sectionGroupElements = null;
			int result = (int)XmlDocumentStatus.ERROR;

			string[] sectionPath = sectionName.Split(new char[] { '/' }, 2);
			sectionElementName = sectionPath[0];
			sectionGroupElementName = sectionPath[1];

			sectionElements = doc[CONFIGURATION_ELEMENT][CONFIGSECTION_ELEMENT].ChildNodes;
			if(sectionElements.Count > 0)
			{
				foreach(XmlNode n in sectionElements)
				{
					if(n.Attributes != null && n.Attributes["name"] != null && n.Attributes["name"].Value == sectionElementName)
					{
						sectionElement = (XmlElement)n;
						sectionGroupElementFound = true;
						break;
					}
				}
			}

			if(!sectionGroupElementFound)
			{
				sectionElement = doc.CreateElement("sectionGroup");
				XmlAttribute attribute1 = doc.CreateAttribute("name");
				attribute1.Value = sectionElementName;
				sectionElement.Attributes.Append(attribute1);		
				
				doc[CONFIGURATION_ELEMENT][CONFIGSECTION_ELEMENT].AppendChild(sectionElement);
				sectionGroupElementFound = true;
			}

			if(doc[CONFIGURATION_ELEMENT].GetElementsByTagName(sectionElementName).Count < 1)
			{
				XmlElement configElement = doc.CreateElement(sectionElementName);
				doc[CONFIGURATION_ELEMENT].AppendChild(configElement);
			}

			sectionGroupElements = doc[CONFIGURATION_ELEMENT][CONFIGSECTION_ELEMENT].SelectSingleNode("//sectionGroup[@name=\"" + sectionElementName + "\"]").ChildNodes;
			if(sectionGroupElements.Count > 0)
			{
				foreach(XmlNode n in sectionGroupElements)
				{
					if(n.Attributes != null && n.Attributes["name"] != null && n.Attributes["name"].Value == sectionGroupElementName)
					{
						sectionGroupElement = (XmlElement)n;
						sectionElementFound = true;
						break;
					}
				}
			}
			
			if(!sectionElementFound)
			{
				sectionGroupElement = doc.CreateElement("section");
				XmlAttribute attribute1 = doc.CreateAttribute("name");
				attribute1.Value = sectionGroupElementName;
				XmlAttribute attribute2 = doc.CreateAttribute("type");
				attribute2.Value = "System.Configuration.NameValueSectionHandler";
				sectionGroupElement.Attributes.Append(attribute1);
				sectionGroupElement.Attributes.Append(attribute2);
				
				doc[CONFIGURATION_ELEMENT][CONFIGSECTION_ELEMENT].SelectSingleNode("//sectionGroup[@name=\"" + sectionElementName + "\"]").AppendChild(sectionGroupElement);
				sectionElementFound = true;
			}

			if(doc[CONFIGURATION_ELEMENT][sectionElementName].GetElementsByTagName(sectionGroupElementName).Count < 1)
			{
				XmlElement configElement = doc.CreateElement(sectionGroupElementName);
				doc[CONFIGURATION_ELEMENT][sectionElementName].AppendChild(configElement);
			}

			bool saveSuccessful = false;
			while(!saveSuccessful)
			{
				try
				{
					lock (this)
					{
						doc.Save(m_configFileName);
						saveSuccessful = true;
					}
				}
				catch(IOException)
				{
					saveSuccessful = false;
					Thread.Sleep(500);
				}
			}


			if(section.Count > 0)
			{
				for(int i=0; i < section.Count; i++)
				{	
					result = SetKey(sectionName, section.GetKey(i), section[i]);
				}
			}
			else
			{
				result = (int)XmlDocumentStatus.OK; //nothing to do and no errors were encountered.
			}

			return result;
		}

        /// <summary>
        /// If given a properly formatted XML document (starting with [configuration] tag),
        /// the config file for this class will be overwritten.
        /// </summary>
        /// <param name="xml">proper XML document string</param>
        /// <returns>0 always</returns>
		public int SetConfigDocument(string xml)
		{
			lock (this)
			{
				lock (this)
				{
					XmlTextWriter xmlTextWriter = new XmlTextWriter(m_configFileName, Encoding.UTF8);

					xmlTextWriter.WriteRaw(xml);
					xmlTextWriter.Flush();
					xmlTextWriter.Close();

					doc.Load(m_configFileName);
				}
			}

			return (int)XmlDocumentStatus.OK;
		}

        /// <summary>
        /// Returns the entire config document represented in this class.
        /// </summary>
        /// <returns></returns>
		public string GetConfigDocument()
		{
			return doc.OuterXml;
		}

        /// <summary>
        /// Gets the value of the specified key in the given section.
        /// </summary>
        /// <param name="sectionName">The full path of the section expressed as XPath.  Example:  MW/Logging/LogFile</param>
        /// <param name="keyName">The name of the key</param>
        /// <returns>The specified key value.</returns>
		public string GetKey(string sectionName, string keyName)
		{
			string key = null;
			string sectionElement = null;
			string sectionGroupElement = null;
			string[] sectionPath = sectionName.Split(new char[] { '/' }, 2);			

			sectionElement = sectionPath[0];
			sectionGroupElement = sectionPath[1];

			try
			{
				if(doc.HasChildNodes && doc[CONFIGURATION_ELEMENT].GetElementsByTagName(sectionElement).Count != 0)
				{
					System.Xml.XmlElement element = doc[CONFIGURATION_ELEMENT][sectionElement];
					if(element.HasChildNodes && element.GetElementsByTagName(sectionGroupElement).Count != 0)
					{
						System.Xml.XmlElement subelement = element[sectionGroupElement];					
						if(subelement.HasChildNodes && subelement.GetElementsByTagName("add").Count != 0)
						{
							XmlNode node = subelement.SelectSingleNode(".//add[@key=\"" + keyName + "\"]");
							XmlElement element2 = (XmlElement)node;
							if(element2 != null)
							{
								key = element2.GetAttribute("value");
							}
						}
					}
				}
			}
			catch
			{
				// errors while reading a key are ignored and null is returned
			}

			return key;
		}

        /// <summary>
        /// Sets the key specified. Thread-safe.
        /// </summary>
        /// <param name="sectionName">The full path of the section expressed as XPath.  Example:  MW/Logging/LogFile </param>
        /// <param name="keyName">The name of the key</param>
        /// <param name="keyValue">The value of the new key</param>
        /// <returns>0 if no errors encountered.</returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public int SetKey(string sectionName, string keyName, string keyValue)
		{
			bool result = false;
			string sectionElement = null;
			string sectionGroupElement = null;
			int retval = (int)XmlDocumentStatus.OK; //innocent until proven guilty
			string[] sectionPath = sectionName.Split(new char[] { '/' }, 2);			

			sectionElement = sectionPath[0];
			sectionGroupElement = sectionPath[1];

			NameValueCollection currentSection = GetSection(sectionName);
			if(currentSection == null)
			{
				currentSection = new NameValueCollection(1);
				currentSection.Add(keyName, keyValue);
				SetSection(sectionName, currentSection);
			}
			else
			{
				foreach(string key in currentSection)
				{
					if(key == keyName)
					{
						currentSection.Set(key, keyValue);
						result = true;
						break;
					}
				}

				if(!result)
				{
					currentSection.Add(keyName, keyValue);
				}

				StringBuilder xml = new StringBuilder();
				for(int i=0; i < currentSection.Count; i++)
				{
					xml.AppendFormat("<add key=\"{0}\" value=\"{1}\" />", SecurityElement.Escape(currentSection.GetKey(i)), SecurityElement.Escape(currentSection[i]));
				}

				doc[CONFIGURATION_ELEMENT][sectionElement][sectionGroupElement].InnerXml = xml.ToString();
				retval = (int)XmlDocumentStatus.OK;
			}

			bool saveSuccessful = false;
			while(!saveSuccessful)
			{
				try
				{
					lock (this)
					{
						lock (this)
						{
							doc.Save(m_configFileName);
							saveSuccessful = true;
						}
					}
				}
				catch(IOException)
				{
					saveSuccessful = false;
					Thread.Sleep(500);
				}
			}

			return retval;
		}

        /// <summary>
        /// This used to do something, but now its just a dummy method.
        /// </summary>
        [Obsolete("You don't need to call this method anymore")]
        public void Close()
        {
        }

        /// <summary>
        /// overloads the base ToString method to return the representation
        /// of this class.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder("ConfigManager:  ", 200);
            
            strBuilder.Append(Environment.NewLine);
            strBuilder.AppendFormat("Configuration File Name:  {0}", m_configFileName);
            strBuilder.Append(Environment.NewLine);
            strBuilder.AppendFormat("{0}", doc != null ? doc.ToString() : "Member variable XmlDocument representing the configuration file is null.");
            return strBuilder.ToString();
        }

    }
}
