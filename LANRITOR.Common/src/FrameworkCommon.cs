/*
 * Defines plain data holders for network adapters, MAC address lists, interface descriptors with
 * IPv4 settings and login credentials, plus static helpers that turn lists of them into XML
 * strings and one string back into a list. Most holders have a copy constructor: descriptor copies
 * also clone their IPv4 settings, while NetworkAdapter copies share the source's IP address list.
 * InterfaceDecriptorForNIC and AuthenticationCredentials can be built from a DataRow.
 * ConvertAmtInterfaceToXML and the two authentication writers emit the same attribute names those
 * constructors read, with flags written as 1 or 0. The XML helpers wrap their work in catch-all
 * handlers, so a failure returns an empty string (or null, for ConvertXMLToList) instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using IXTADOR.Common.Encryption;

namespace LANRITOR.Common
{
    /// <summary>
    /// Groups a list of MAC address strings with one preferred MAC. The constructor starts both
    /// empty rather than null, but the setters accept any value, including null.
    /// </summary>
    public sealed class MACAddresses
    {

        #region constructor

        public MACAddresses()
        {
            macAddressList = new List<string>();
            preferredMAC = string.Empty;
        }

        #endregion constructor

        #region properties

        private List<string> macAddressList;
        private string preferredMAC;

        public List<string> MacAddressList
        {
            get { return macAddressList; }
            set { macAddressList = value; }
        }

        public string PreferredMAC
        {
            get { return preferredMAC; }
            set { preferredMAC = value; }
        }

        #endregion properties
    }

    /// <summary>
    /// Wraps a list of NetworkAdapter objects; both constructors leave NetworkAdapterList non-null
    /// until a caller assigns it.
    /// </summary>
    [Serializable]
    public sealed class NetworkAdapters
    {

        #region constructor

        public NetworkAdapters()
        {
            networkAdapterList = new List<NetworkAdapter>();
        }

        /// <summary>
        /// Unlike List&lt;T&gt;(capacity), which only reserves room, this fills the list: capacity
        /// 3 gives Count 3, with three default adapters whose IpAddresses lists are empty. A
        /// negative capacity makes the List constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public NetworkAdapters(int capacity)
        {
            networkAdapterList = new List<NetworkAdapter>(capacity);
            for (int i = 0; i < capacity; i++)
                networkAdapterList.Add(new NetworkAdapter());
        }

        #endregion constructor

        #region properties

        private List<NetworkAdapter> networkAdapterList;

        public List<NetworkAdapter> NetworkAdapterList
        {
            get { return networkAdapterList; }
            set { networkAdapterList = value; }
        }

        #endregion properties
    }

    /// <summary>
    /// Describe the network adapter to create the PET record in the DB. 
    /// The adapter is created with the MAC address and the IP address group.
    /// </summary>
    [Serializable]
    public sealed class NetworkAdapter
    {

        #region private members

        private int index;
        private string macAddress;
        private int interfaceType;
        private bool isStatic;
        private ulong interfaceSpeed;
        private string interfaceDescription;
        private string community;
        private bool highCapacity;
        private bool foundLastScan;
        private int mtu;
        private int interfaceOperationalStatus;

        #endregion

        #region public members

        public int Index
        {
            get { return index; }
            set { index = value; }
        }


        public string MacAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }

        /// <summary>
        /// Initialized here, before any constructor body runs, so the constructors that call
        /// IpAddresses.Add have a list to add to; among the constructors, only the copy constructor
        /// replaces it.
        /// </summary>
        private List<string> ipAddresses = new List<string>();

        public List<string> IpAddresses
        {
            get { return ipAddresses; }
            set { ipAddresses = value; }
        }




        public int InterfaceType
        {
            get { return interfaceType; }
            set { interfaceType = value; }
        }

  
        public bool IsStatic
        {
            get { return isStatic; }
            set { isStatic = value; }
        }
   
        public ulong InterfaceSpeed
        {
            get { return interfaceSpeed; }
            set { interfaceSpeed = value; }
        }
    

        public string InterfaceDescription
        {
            get { return interfaceDescription; }
            set { interfaceDescription = value; }
        }
  
        public string Community
        {
            get { return community; }
            set { community = value; }
        }
       
        public bool IsHighCapacity
        {
            get { return highCapacity; }
            set { highCapacity = value; }
        }
        
        public bool FoundLastScan
        {
            get { return foundLastScan; }
            set { foundLastScan = value; }
        }
       
        public int InterfaceMtu
        {
            get { return mtu; }
            set { mtu = value; }
        }
       
        public int InterfaceOperationalStatus
        {
            get { return interfaceOperationalStatus; }
            set { interfaceOperationalStatus = value; }
        }
        #endregion

        #region constructors
        public NetworkAdapter()
        {
        }

        /// <summary>
        /// Adds ipaddress as the only entry without checking it, so a null or empty string still
        /// gives IpAddresses a Count of 1.
        /// </summary>
        public NetworkAdapter(string macaddress, bool isstatic, string ipaddress)
        {
            MacAddress = macaddress;
            IsStatic = isstatic;
            IpAddresses.Add(ipaddress);
        }

        /// <summary>
        /// Same as the three-argument overload with IsStatic false.
        /// </summary>
        public NetworkAdapter(string macaddress, string ipaddress)
        {
            MacAddress = macaddress;
            IsStatic = false;
            IpAddresses.Add(ipaddress);
        }

        /// <summary>
        /// Leaves IpAddresses empty; IsStatic false is also its default.
        /// </summary>
        public NetworkAdapter(string macaddress)
        {
            MacAddress = macaddress;
            IsStatic = false;
        }

        /// <summary>
        /// Copies each member, but IpAddresses is assigned by reference, so the copy and the source
        /// share one list object and an address added through either shows in both. A null item
        /// throws NullReferenceException.
        /// </summary>
        public NetworkAdapter(NetworkAdapter item)
        {
            Community = item.Community;
            FoundLastScan = item.FoundLastScan;
            IsHighCapacity = item.IsHighCapacity;
            InterfaceDescription = item.InterfaceDescription;
            InterfaceSpeed = item.InterfaceSpeed;
            Index = item.Index;
            InterfaceMtu = item.InterfaceMtu;
            InterfaceOperationalStatus = item.InterfaceOperationalStatus;
            InterfaceType = item.InterfaceType;
            IpAddresses = item.IpAddresses;
            IsStatic = item.IsStatic;
            MacAddress = item.MacAddress;
        }

        /// <summary>
        /// Copies the addresses one by one into this adapter's own list, so later changes to the
        /// caller's list don't reach it; a null list throws NullReferenceException.
        /// </summary>
        public NetworkAdapter(string macaddress, bool isstatic, List<string> ipaddress)
        {
            MacAddress = macaddress;
            IsStatic = isstatic;
            foreach (string item in ipaddress)
            {
                IpAddresses.Add(item);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Blanks, in place, the MAC of each adapter that MacAddressConverter reports as all zeros
        /// or not valid; the adapters stay in the list with MacAddress set to string.Empty.
        /// </summary>
        public static void ScrubMacAddresses(List<NetworkAdapter> adapters)
        {
            foreach (NetworkAdapter adapter in adapters)
            {
                // The || short-circuits, so IsValidMac runs only when MacIsAllZeros returns false.
                if (MacAddressConverter.MacIsAllZeros(adapter.MacAddress) || !MacAddressConverter.IsValidMac(adapter.MacAddress))
                    adapter.MacAddress = string.Empty;
            }
        }

        #endregion
    }

    /// <summary>
    /// This class is used to describe the column names used to build the interfeces against a PET record. The items in this class
    /// must be kept in sync with column names discovered on standardized network MIBs.
    /// </summary>
    public static class InterfaceColumnNames
    {
        /// <summary>
        /// Each value is a public static field, not a const, so it is read at run time rather than
        /// compiled into the code that uses it.
        /// </summary>
        public static string interfaceIndex = "ifIndex";
        public static string interfaceIdentity = "ifIdent";
        public static string interfaceDescription = "ifDescr";
        public static string interfaceType = "ifType";
        public static string interfaceAddressBound = "ipAddressBound";
        public static string interfaceMtu = "ifMtu";
        public static string interfaceSpeed = "ifSpeed";
        public static string interfaceMacAddress = "ifPhysAddress";
        public static string interfaceOperStatus = "ifOperStatus";
        public static string interfaceCommunity = "ifCommunity";
        public static string interfaceProtocol = "ifProtocol";
        public static string interfaceHighCapacity = "ifHighCapacity";

    }

    [Serializable]
    public class InterfaceDescriptorGetType
    {
        /// <summary>
        /// Copies the scalar members and builds a new IPv4ParametersType from the source's, so the
        /// clone's IPv4 settings can change without touching the source. A null source
        /// IPv4Parameters stays null, and a null argument throws NullReferenceException.
        /// </summary>
        public InterfaceDescriptorGetType(InterfaceDescriptorGetType interfacedescriptor)
        {
            HardwareAddressDescription = interfacedescriptor.HardwareAddressDescription;
            MACAddress = interfacedescriptor.MACAddress;
            InterfaceMode = interfacedescriptor.InterfaceMode;
            LinkPolicy = interfacedescriptor.LinkPolicy;
            DhcpEnabled = interfacedescriptor.DhcpEnabled;
            if (interfacedescriptor.IPv4Parameters != null)
            { IPv4Parameters = new IPv4ParametersType(interfacedescriptor.IPv4Parameters); }
        }

        /// <summary>
        /// Leaves every member at its default, including a null IPv4Parameters.
        /// </summary>
        public InterfaceDescriptorGetType()
        {
        }

        private string hardwareAddressDescriptionField;

        private string mACAddressField;

        private InterfaceModeType interfaceModeField;

        private byte linkPolicyField;

        private bool dhcpEnabledField;

        private IPv4ParametersType iPv4ParametersField;

        /// <summary>
        /// Gets or sets the hardwareAddressDescription.
        /// This is only valid for specific MACs on computers with multiple interfaces, and in which they are connected via a shared MAC
        /// </summary>
        public string HardwareAddressDescription
        {
            get
            {
                return this.hardwareAddressDescriptionField;
            }
            set
            {
                this.hardwareAddressDescriptionField = value;
            }
        }

        public string MACAddress
        {
            get
            {
                return this.mACAddressField;
            }
            set
            {
                this.mACAddressField = value;
            }
        }

        public InterfaceModeType InterfaceMode
        {
            get
            {
                return this.interfaceModeField;
            }
            set
            {
                this.interfaceModeField = value;
            }
        }

        /// <summary>
        /// Held as a byte; the DataRow constructor of InterfaceDecriptorForNIC stores 0 here when
        /// LinkPolicyType is not a number from 0 to 255.
        /// </summary>
        public byte LinkPolicy
        {
            get
            {
                return this.linkPolicyField;
            }
            set
            {
                this.linkPolicyField = value;
            }
        }

        public bool DhcpEnabled
        {
            get
            {
                return this.dhcpEnabledField;
            }
            set
            {
                this.dhcpEnabledField = value;
            }
        }

        public IPv4ParametersType IPv4Parameters
        {
            get
            {
                return this.iPv4ParametersField;
            }
            set
            {
                this.iPv4ParametersField = value;
            }
        }
    }

    [Serializable]
    public class IPv4ParametersType
    {
        public IPv4ParametersType()
        {

        }
        /// <summary>
        /// All five members are strings, which are immutable, so this copy is fully independent of
        /// item; a null item throws NullReferenceException.
        /// </summary>
        public IPv4ParametersType(IPv4ParametersType item)
        {
            LocalAddress = item.LocalAddress;
            SubnetMask = item.SubnetMask;
            DefaultGatewayAddress = item.DefaultGatewayAddress;
            PrimaryDnsAddress = item.PrimaryDnsAddress;
            SecondaryDnsAddress = item.SecondaryDnsAddress;
        }

        private string localAddressField;

        private string subnetMaskField;

        private string defaultGatewayAddressField;

        private string primaryDnsAddressField;

        private string secondaryDnsAddressField;

        public string LocalAddress
        {
            get
            {
                return this.localAddressField;
            }
            set
            {
                this.localAddressField = value;
            }
        }

        public string SubnetMask
        {
            get
            {
                return this.subnetMaskField;
            }
            set
            {
                this.subnetMaskField = value;
            }
        }

        public string DefaultGatewayAddress
        {
            get
            {
                return this.defaultGatewayAddressField;
            }
            set
            {
                this.defaultGatewayAddressField = value;
            }
        }

        public string PrimaryDnsAddress
        {
            get
            {
                return this.primaryDnsAddressField;
            }
            set
            {
                this.primaryDnsAddressField = value;
            }
        }

        public string SecondaryDnsAddress
        {
            get
            {
                return this.secondaryDnsAddressField;
            }
            set
            {
                this.secondaryDnsAddressField = value;
            }
        }
    }

    /// <summary>
    /// Pairs an interface descriptor with a numeric interface index. The constructors differ in
    /// whether the descriptor is created, shared or cloned.
    /// </summary>
    [Serializable]
    public class InterfaceDecriptorForNIC
    {
        private InterfaceDescriptorGetType iDescriptor;

        private uint interfaceIndex;

        public InterfaceDescriptorGetType IDescriptor
        {
            get
            {
                return this.iDescriptor;
            }
            set
            {
                this.iDescriptor = value;
            }
        }

        public uint InterfaceIndex
        {
            get
            {
                return this.interfaceIndex;
            }
            set
            {
                this.interfaceIndex = value;
            }
        }

        /// <summary>
        /// Creates an empty descriptor so IDescriptor is non-null; InterfaceIndex stays 0.
        /// </summary>
        public InterfaceDecriptorForNIC()
        {
            IDescriptor = new InterfaceDescriptorGetType();
        }

        /// <summary>
        /// Built from a datarow that should contian column for MacAddressAmt, IpAmt, InterfaceTypeID, LinkPolicyType, IsDHCPEnabled
        /// </summary>
        /// <remarks>
        /// This fills out the amt interface record used to put devices into proper AMT mode, typically on the AMT MAC
        /// </remarks>
        /// <param name="rowAmt"></param>
        public InterfaceDecriptorForNIC(DataRow rowAmt)
        {
            uint uint_buffer = 0;
            byte byte_buffer = 0;

            IDescriptor = new InterfaceDescriptorGetType();
            // A DBNull MacAddressAmt becomes an empty string through ToString. A missing column
            // makes the indexer throw, and IsNull below does the same for the other columns, so
            // the row must have every column this constructor names.
            IDescriptor.MACAddress = rowAmt["MacAddressAmt"].ToString();

            if (!rowAmt.IsNull("HardwareDescription"))
                IDescriptor.HardwareAddressDescription = rowAmt["HardwareDescription"].ToString();


            // InterfaceTypeID supplies InterfaceIndex; a DBNull (empty text), negative or
            // non-numeric value becomes 0. ConvertAmtInterfaceToXML writes InterfaceIndex back
            // under the same name.
            if (uint.TryParse(rowAmt["InterfaceTypeID"].ToString(), out uint_buffer))
                this.InterfaceIndex = uint_buffer;
            else
                this.InterfaceIndex = 0;

            // A null LinkPolicyType leaves LinkPolicy at its default 0; text outside 0 to 255,
            // such as "300", also gives 0.
            if (!rowAmt.IsNull("LinkPolicyType"))
            {
                if (byte.TryParse(rowAmt["LinkPolicyType"].ToString(), out byte_buffer))
                    this.IDescriptor.LinkPolicy = byte_buffer;
                else
                    this.IDescriptor.LinkPolicy = 0;
            }

            // Trace: "1" gives true; "0" or "2" gives false; text that is not a byte, such as
            // "True" or "False", gives true; a null leaves DhcpEnabled at false.
            if (!rowAmt.IsNull("IsDhcpEnabled"))
            {
                if (byte.TryParse(rowAmt["IsDhcpEnabled"].ToString(), out byte_buffer))
                {
                    if (byte_buffer == 1)
                        IDescriptor.DhcpEnabled = true;
                    else
                        IDescriptor.DhcpEnabled = false;
                }
                else
                    IDescriptor.DhcpEnabled = true;
            }

            // Same pattern: "1" gives SHARED_MAC_ADDRESS, any other byte gives
            // SEPARATE_MAC_ADDRESS, non-byte text gives SHARED_MAC_ADDRESS, and a null leaves
            // InterfaceMode at its default value.
            if (!rowAmt.IsNull("IsShared"))
            {
                if (byte.TryParse(rowAmt["IsShared"].ToString(), out byte_buffer))
                {
                    if (byte_buffer == 1)
                        this.IDescriptor.InterfaceMode = InterfaceModeType.SHARED_MAC_ADDRESS;
                    else
                        this.IDescriptor.InterfaceMode = InterfaceModeType.SEPARATE_MAC_ADDRESS;
                }
                else
                {
                    this.IDescriptor.InterfaceMode = InterfaceModeType.SHARED_MAC_ADDRESS;
                }
            }
        }

        /// <summary>
        /// build this interface
        /// </summary>
        /// <param name="idescriptor"></param>
        /// <param name="interfaceindex"></param>
        public InterfaceDecriptorForNIC(InterfaceDescriptorGetType idescriptor, uint interfaceindex)
        {
            // Stores idescriptor as given, without copying, so later changes to that object show
            // through IDescriptor; a null descriptor is accepted.
            IDescriptor = idescriptor;
            InterfaceIndex = interfaceindex;
        }

        /// <summary>
        /// Clones the descriptor through its copy constructor, so the two objects share no
        /// descriptor; item.IDescriptor must not be null, or that constructor throws
        /// NullReferenceException.
        /// </summary>
        public InterfaceDecriptorForNIC(InterfaceDecriptorForNIC item)
        {
            IDescriptor = new InterfaceDescriptorGetType(item.IDescriptor);
            InterfaceIndex = item.InterfaceIndex;
        }
    }



    /// <summary>
    /// Holds one set of login details for a protocol and port. The XML writers below emit these
    /// members under the same attribute names the DataRow constructor reads.
    /// </summary>
    public class AuthenticationCredentials
    {
        #region members

        private string userName;
        private string password;
        private string pwdHash;
        private string protocol;
        private int port;
        private string applicationType;

        #endregion

        #region properties

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string PasswordHash
        {
            get { return pwdHash; }
            set { pwdHash = value; }
        }

        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public string ApplicationType
        {
            get { return applicationType; }
            set { applicationType = value; }
        }

        #endregion properties

        /// <summary>
        /// Copies every member; all but Port are strings, so the copy is independent of
        /// credentials, which must not be null.
        /// </summary>
        public AuthenticationCredentials(AuthenticationCredentials credentials)
        {
            UserName = credentials.UserName;
            Password = credentials.Password;
            PasswordHash = credentials.PasswordHash;
            Port = credentials.Port;
            Protocol = credentials.Protocol;
            ApplicationType = credentials.ApplicationType;
        }

        public AuthenticationCredentials()
        {
        }

        public AuthenticationCredentials(DataRow rowAuth)
        {
            int intbuffer = 0;
            // UserName, Protocol and ApplicationType are read without a null check, so a DBNull
            // becomes an empty string, while a null PwdEncrypted or PwdHash leaves that property
            // null.
            this.UserName = rowAuth["UserName"].ToString();

            // The PwdEncrypted text is stored in Password unchanged; nothing here decrypts it.
            if (!rowAuth.IsNull("PwdEncrypted"))
                this.Password = rowAuth["PwdEncrypted"].ToString();

            if (!rowAuth.IsNull("PwdHash"))
                this.PasswordHash = rowAuth["PwdHash"].ToString();

            this.Protocol = rowAuth["Protocol"].ToString();

            // IsNull is checked first; a null, empty or non-numeric Port falls back to 16992.
            if ((!rowAuth.IsNull("Port")) && (int.TryParse(rowAuth["Port"].ToString(), out intbuffer)))
                this.Port = intbuffer;
            else
                this.Port = 16992;

            this.ApplicationType = rowAuth["ApplicationType"].ToString();
  
        }


    }

    /// <summary>
    /// This class provides helper methods to concert collections of objects into simple XML.
    /// The generated XML is for storage only and the encoding methods take no effort to ensure that
    /// the XML is compatible with XML parsers. They simply utilize string concatenations to speed that task.
    /// The corresponding decode methods rely on implicit standards for the XML, and assume specific formatting.
    /// There is no guarantee that decode methods will work on XML generated outside of these methods.
    /// </summary>
    public sealed class SerializeDeserializeLists
    {
        /// <summary>
        /// Converts the input list to XML that is used to send to a remote application.
        /// </summary>
        /// <param name="addresses">The addresses to convert to XML.</param>
        /// <returns>Empty string if an error occured, otherwise the xml appended to an empty string.</returns>
        public static string ConvertListToXML(List<string> addresses)
        {
            string returnvalue = string.Empty;
            XmlDocument xmldoc = null;
            XmlElement ele = null;
            try
            {
                // Building through XmlDocument escapes attribute values, unlike the string-based
                // writers below. For example, ["a","b"] gives a root element with two item
                // children carrying address="a" and address="b".
                xmldoc = new XmlDocument();
                xmldoc.LoadXml("<root></root>");
                // A null list throws here, and the catch turns that into string.Empty. An empty
                // list still gives a root element with no children.
                foreach (string item in addresses)
                {
                    ele = xmldoc.CreateElement("item");
                    ele.SetAttribute("address", item);
                    xmldoc.DocumentElement.AppendChild(ele);
                }
                returnvalue = xmldoc.InnerXml;
            }
            catch (Exception)
            {
                returnvalue = string.Empty;
            }
            finally
            {
                xmldoc = null;
                ele = null;
            }
            return returnvalue;
        }

        /// <summary>
        /// Converts the XML attributes into a list of strings.
        /// </summary>
        /// <param name="xml">The XML to convert.</param>
        /// <returns></returns>
        public static List<string> ConvertXMLToList(string xml)
        {
            List<string> returnvalue = new List<string>();
            XmlDocument xmldoc = new XmlDocument();
            // Setting XmlResolver to null stops LoadXml from fetching external DTDs or entities
            // that the input refers to.
            xmldoc.XmlResolver = null;
            try
            {
                // Null or empty input returns null rather than an empty list; the return inside
                // try still runs the finally block.
                if (string.IsNullOrEmpty(xml))
                    return null;
                xmldoc.LoadXml(xml);
                // The foreach casts each child node to XmlElement, so a comment or text node
                // directly under the root throws InvalidCastException and, like malformed XML,
                // makes the method return null; parsing is all or nothing.
                foreach (XmlElement item in xmldoc.DocumentElement.ChildNodes)
                {
                    // Reads the element's address attribute, falling back to the element's text.
                    returnvalue.Add(item.HasAttribute("address") ? item.GetAttribute("address") : item.InnerText.ToString());
                }

            }
            catch (Exception)
            {
                returnvalue = null;
            }
            finally
            {
                xmldoc = null;
            }
            return returnvalue;
        }

        public static string ConvertMACNMIPListToXML(List<NetworkAdapter> addresses)
        {
            // Streams XML into a StringWriter through XmlTextWriter, which escapes attribute
            // values and element text.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);


            xmlWriter.WriteStartElement("root");
            try
            {
                foreach (NetworkAdapter item in addresses)
                {

                    // Each adapter becomes an item element with address set to MacAddress and
                    // isStatic set to "True" or "False" from bool.ToString. It gets one nmip child
                    // per IP address, so an adapter with two addresses gets two nmip elements in
                    // list order.
                    xmlWriter.WriteStartElement("item");
                    xmlWriter.WriteAttributeString("address", item.MacAddress);
                    xmlWriter.WriteAttributeString("isStatic", item.IsStatic.ToString());
                    foreach (string nmip in item.IpAddresses)
                    {

                        xmlWriter.WriteStartElement("nmip");
                        xmlWriter.WriteValue(nmip);
                        xmlWriter.WriteEndElement();

                    }
                    xmlWriter.WriteEndElement();



                }
                xmlWriter.WriteEndElement();
            }
            catch (Exception)
            {
                // On any failure, the partly written text in stringWriter is discarded and an
                // empty string returned; a null list or a null IpAddresses list ends here.
                return "";
            }

            return stringWriter.ToString();

        }

        /// <summary>
        /// Convert the list of authentication objects to XML.
        /// </summary>
        /// <param name="credentials">A list of objects of type AuthenticationCredentials</param>
        /// <returns></returns>
        public static string ConvertAuthenticationListToXML(List<AuthenticationCredentials> credentials)
        {
            // Builds XML by plain concatenation, so values are inserted unescaped; a null list
            // gives "<root></root>" and null entries are skipped.
            string returnvalue = "<root>";
            try
            {
                if (credentials != null)
                {
                    foreach (AuthenticationCredentials item in credentials)
                    {
                        // Password is passed through EncryptionUtil.AsymmetricEncryptString before
                        // it is written as PwdEncrypted, whereas ConvertAuthenticationToXML writes
                        // Password as it is. An exception from encryption discards the whole
                        // result and returns string.Empty.
                        if (item != null)
                            returnvalue += @"<Authentication UserName=""" + item.UserName + @""" PwdEncrypted=""" +
                                           EncryptionUtil.AsymmetricEncryptString(item.Password) + @""" PwdHash=""" +
                                           item.PasswordHash + @""" Protocol=""" + item.Protocol + @""" Port=""" +
                                           item.Port + @""" ApplicationType=""" + item.ApplicationType + @"""/>";
                    }
                }
                returnvalue += "</root>";
            }
            catch (Exception)
            {
                returnvalue = string.Empty;
            }
            return returnvalue;
        }

        /// <summary>
        /// Converts the credentials to XML.
        /// </summary>
        /// <param name="credentials">The credentials to convert.</param>
        /// <returns></returns>
        public static string ConvertAuthenticationToXML(AuthenticationCredentials credentials)
        {
            // A null credentials gives "<root></root>"; otherwise one Authentication element with
            // the list writer's attributes, but Password goes into PwdEncrypted unchanged, the
            // column the DataRow constructor reads back into Password.
            string retVal = "<root>";
            try
            {
                if (credentials != null)
                {
                    retVal += @"<Authentication UserName=""" + credentials.UserName + @""" PwdEncrypted=""" +
                              credentials.Password + @""" PwdHash=""" + credentials.PasswordHash + @""" Protocol=""" +
                              credentials.Protocol + @""" Port=""" + credentials.Port + @""" ApplicationType=""" +
                              credentials.ApplicationType + @"""/>";
                }
                retVal += "</root>";
            }
            catch (Exception)
            {
                retVal = string.Empty;
            }
            return retVal;
        }
        //this is for passing the amt interfaces through the comms layer
        public static string ConvertAmtInterfaceToXML(List<InterfaceDecriptorForNIC> interfaces)
        {
            // dhcp and shared start at 1 and are set again for every interface, so a value from
            // one entry never carries over to the next.
            string returnvalue = "<root>";
            int dhcp = 1;
            int shared = 1;
            try
            {
                foreach (InterfaceDecriptorForNIC interfaceitem in interfaces)
                {
                    // Flags are written as 1 or 0 because the DataRow constructor compares the
                    // parsed byte with 1; an interface with DHCP off and separate MACs gives
                    // IsDhcpEnabled="0" IsShared="0".
                    if (interfaceitem.IDescriptor != null)
                    {
                        //need to massage the InterfaceDescriptorGetType into the int that is being passed back and forth as a check
                        if (interfaceitem.IDescriptor.DhcpEnabled == true)
                            dhcp = 1;
                        else
                            dhcp = 0;

                        if (interfaceitem.IDescriptor.InterfaceMode == InterfaceModeType.SHARED_MAC_ADDRESS)
                        {
                            shared = 1;
                        }
                        else
                        { shared = 0; }
                    }
                    else
                    {
                        // A null descriptor writes both flags as 1, the same values the DataRow
                        // constructor uses for text that is not a byte.
                        dhcp = 1;
                        shared = 1;
                    }
                    // A null descriptor is written with empty values.
                    InterfaceDescriptorGetType descriptor = interfaceitem.IDescriptor ?? new InterfaceDescriptorGetType();
                    // Null strings concatenate as empty text, so a missing MAC or description
                    // writes an empty attribute. LinkPolicy is written as its decimal byte value,
                    // and InterfaceIndex is written under InterfaceTypeID.
                    returnvalue += @"<AmtInterface MacAddressAmt=""" + descriptor.MACAddress +
                                   @""" InterfaceTypeID=""" + interfaceitem.InterfaceIndex + @""" HardwareDescription=""" +
                                   descriptor.HardwareAddressDescription + @""" LinkPolicyType=""" +
                                   descriptor.LinkPolicy + @""" IsDhcpEnabled=""" + dhcp +
                                   @""" IsShared=""" + shared + @"""/>";
                }
                returnvalue += "</root>";
            }
            catch (Exception)
            {
                // A null list or a null entry in it throws inside the loop and gives string.Empty.
                returnvalue = string.Empty;
            }
            return returnvalue;
        }
    }
}
