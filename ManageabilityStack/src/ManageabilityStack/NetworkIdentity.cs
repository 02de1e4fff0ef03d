using System;
using System.ComponentModel;
using System.Net;
using System.Diagnostics;
using System.Net.Sockets;

namespace ManageabilityStack
{
    /// <summary>
    /// Acts as a container object for NetworkName, IP Address, and types of NetworkName/IP Address.
    /// </summary>
    public class NetworkIdentity
    {
        private string _DefaultName;         // What the user entered into the UI
        private IPAddress _IPAddress;          // Resolved IP Address (Used for calling DotNetWSMan)
        private ForceIPOption _ForceIPOption;   // Force IPAddress to IPv4/IPv6?

        private NetworkNameType _NetworkNameType; // FQDN, IPv4_Address or IPv6_Address

        /// <summary>
        /// A name that parses as an address is typed by its family. Otherwise a dot makes it an
        /// FQDN and no dot makes it a hostname. IPAddress.TryParse also accepts a bare number such
        /// as "10" as IPv4. A null name fails TryParse and then throws at IndexOf.
        /// </summary>
        private void Initialize(string networkName, ForceIPOption forceOption)
        {
            _DefaultName = networkName;
            _ForceIPOption = forceOption;

            if (IPAddress.TryParse(networkName, out _IPAddress))
            {
                Debug.Assert(_IPAddress != null);

                if (_IPAddress.AddressFamily == AddressFamily.InterNetwork)
                    _NetworkNameType = NetworkNameType.IPv4_Address;
                else if (_IPAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    _NetworkNameType = NetworkNameType.IPv6_Address;
                else
                    Debug.Assert(false, "IPAddress Family " + _IPAddress.AddressFamily.ToString() + " unexpected!");
            }
            else
            {
                if (networkName.IndexOf('.') == -1)
                    _NetworkNameType = NetworkNameType.Hostname;
                else
                    _NetworkNameType = NetworkNameType.FQDN;
            }
        }

        /// <summary>
        /// Starts true and is cleared only when a DNS lookup finds an address of the forced family,
        /// so a typed IP literal never clears it.
        /// </summary>
        private bool _IPAddressInvalidated = true;
        /// <summary>
        /// Create a new NetworkIdentity.
        /// </summary>
        /// <param name="networkName">Hostname/FQDN/IP Address</param>
        public NetworkIdentity(string networkName)
        {
            Initialize(networkName, ForceIPOption.UseDefault);
        }

        public NetworkIdentity(string networkName, ForceIPOption forceOption, IPAddress ipAddress)
        {
            Initialize(networkName, forceOption);
            // A supplied address replaces the parsed one but leaves the type and the invalidation
            // flag as Initialize set them.
            if (ipAddress != null)
                _IPAddress = ipAddress;
        }
        /// <summary>
        /// Gets the default NetworkName -- what the user entered
        /// </summary>
        public string DefaultName
        {
			get 
			{
                // When a family is forced, the address text is returned instead, which can trigger
                // a DNS lookup through IPAddress.
                if ((this.ForceIPOption == ForceIPOption.UseIPv4) || (this.ForceIPOption == ForceIPOption.UseIPv6))
					return this.IPAddress.ToString();

				return _DefaultName;
			}
        }

        /// <summary>
        /// How is the IP Address/FQDN/Hostname displayed on the UI?
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _DefaultName;
            }
        }

        public string ConnectedDisplayName
        {
            get
            {
                // Shows the resolved address only between a successful lookup and the next
                // Disconnect.
                if (_IPAddressInvalidated)
                    return _DefaultName;

                Debug.Assert(this.IPAddress != null);
                return this.IPAddress.ToString();
            }
        }

        /// <summary>
        /// Gets the "effective" IP Address for this NetworkIdentity (and attempts to resolve it, if it wasn't already resolved)
        /// </summary>
        public IPAddress IPAddress
        {
            get
            {
                // Resolution is lazy and is retried on every read while no address is held, so
                // each read for an unresolvable name repeats the DNS query.
                if (_IPAddress == null)
                    ResolveIPAddress();

                // Never returns null. A failed lookup yields IPv6None when IPv6 is forced and
                // IPAddress.None otherwise.
                if ((_IPAddress == null) && (this.ForceIPOption == ForceIPOption.UseIPv6))
                    return System.Net.IPAddress.IPv6None;

                if (_IPAddress == null)
                    return System.Net.IPAddress.None;

                return _IPAddress;
            }
        }

        /// <summary>
        /// Gets the NetworkName Type.
        /// </summary>
        public NetworkNameType Type
        {
            get
            {
                return _NetworkNameType;
            }
        }

        public ForceIPOption ForceIPOption
        {
            get
            {
                return _ForceIPOption;
            }
            set
            {
                _ForceIPOption = value;
            }
        }

        public void Disconnect()
        {
            _IPAddressInvalidated = true;
        }

        /// <summary>
        /// Resolves IP Address of this NetworkIdentity
        /// </summary>
        public void ResolveIPAddress()
        {
            IPAddress address;
            // A literal address needs no lookup and leaves the invalidation flag unchanged.
            if (IPAddress.TryParse(_DefaultName, out address))
            {
                _IPAddress = address;
                return;
            }

            Debug.WriteLine("Resolving IPAddress for " + _DefaultName);
            // Set before the lookup so that a failure, or no matching entry, leaves it true.
            _IPAddressInvalidated = true;
            try
            {
                IPHostEntry HostDetails = Dns.GetHostEntry(_DefaultName);

                foreach (IPAddress IP in HostDetails.AddressList)
                {
                    // Only the first entry of the forced family is taken. Under any other option
                    // the first entry of any family is taken.
                    if ((this.ForceIPOption != ForceIPOption.UseIPv4) && (this.ForceIPOption != ForceIPOption.UseIPv6))
                    {
                        _IPAddress = IP;
                        break;
                    }
                    else if ((IP.AddressFamily == AddressFamily.InterNetwork) && (this.ForceIPOption == ForceIPOption.UseIPv4))
                    {
                        _IPAddress = IP;
                        _IPAddressInvalidated = false;
                        break;
                    }
                    else if ((IP.AddressFamily == AddressFamily.InterNetworkV6) && (this.ForceIPOption == ForceIPOption.UseIPv6))
                    {
                        _IPAddress = IP;
						_IPAddressInvalidated = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any lookup failure clears the address, so the next IPAddress read tries again.
                _IPAddress = null;
            }
        }

        /// <summary>
        /// Return an url string that can be used with IE.  This includes the IP Address -- Use this when IP resolution is required.
        /// </summary>
        /// <param name="port">HTTP Port</param>
        /// <returns>URL</returns>
        public string ToWebURL(int port)
        {
            string netName = String.Empty;

            if (this.ForceIPOption == ForceIPOption.UseIPv6)
            {
                // Forcing IPv6 always brackets the resolved address, for example "[::1]:80",
                // whatever name was typed.
                netName = "[" + this.IPAddress.ToString() + "]" + ":" + port.ToString();
            }
            else
            {
                switch (_NetworkNameType)
                {
                    case NetworkNameType.IPv6_Address:
                        netName = "[" + this.IPAddress.ToString() + "]" + ":" + port.ToString();
                        break;
                    case NetworkNameType.IPv4_Address:
                    default:
                        // Hostnames and FQDNs use the typed name. Under forced IPv4, DefaultName
                        // is already the address.
                        netName = DefaultName + ":" + port.ToString();
                        break;
                }
            }

            Debug.Print("ToWebHttpURL({0}) = {1}", port, netName);
            return netName;
        }

        /// <summary>
        /// Return an url string that can be used with IE.  This includes the network name, not the IP Address for conversions.
        /// </summary>
        /// <param name="port">HTTP Port</param>
        /// <returns>URL</returns>
        public string ToWebHttpURL(int port)
        {
            string netName = String.Empty;

            if (this.ForceIPOption == ForceIPOption.UseIPv6)
            {
                netName = "http://[" + this.IPAddress.ToString() + "]" + ":" + port.ToString();
            }
            else
            {
                switch (_NetworkNameType)
                {
                    case NetworkNameType.IPv6_Address:
                        // Uses the typed IPv6 text rather than the resolved address, so no lookup
                        // is made.
                        netName = "http://[" + this.DefaultName + "]" + ":" + port.ToString();
                        break;
                    case NetworkNameType.IPv4_Address:
                    default:
                        netName = "http://" + DefaultName + ":" + port.ToString();
                        break;
                }
            }

            Debug.Print("ToWebHttpURL({0}) = {1}", port, netName);
            return netName;
        }

        /// <summary>
        /// Return an url string that can be used with IE.  This includes the network name, not the IP Address for conversions.
        /// </summary>
        /// <param name="port">HTTPS Port</param>
        /// <returns>URL</returns>
        public string ToWebHttpsURL(int port)
        {
            string netName = String.Empty;

            if (this.ForceIPOption == ForceIPOption.UseIPv6)
            {
                netName = "https://[" + this.IPAddress.ToString() + "]" + ":" + port.ToString();
            }
            else
            {
                switch (_NetworkNameType)
                {
                    case NetworkNameType.IPv6_Address:
                        netName = "https://[" + this.DefaultName + "]" + ":" + port.ToString();
                        break;
                    case NetworkNameType.IPv4_Address:
                    default:
                        netName = "https://" + DefaultName + ":" + port.ToString();
                        break;
                }
            }

            Debug.Print("ToWebHttpsURL({0}) = {1}", port, netName);
            return netName;
        }
    }
}// namespace ManageabilityStack
