/*
 * Keeps a proxy server endpoint, made of a network identity plus HTTP and SOCKS ports, together
 * with the AMT systems routed through it. AddComputer and SetProxy point a system's HTTP and SOCKS
 * proxies at this server's identity and ports. AddComputer also records the system in Computers.
 * Serialize copies the identity fields, ports and per-system settings into the nested snapshot
 * type and hex-encodes the result of Utils.SerializeBinary. UnSerialize reverses those steps and
 * rebuilds each system from its saved settings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using HttpProxy;
using Intel.Manage.Wsman;

namespace ManageabilityStack
{
	[Serializable()]
	public class AmtMpsServer
	{
		[Serializable]
		public class AmtMpsServerSerialize
		{
			public string networkName;
			public ForceIPOption forceOption;
			public IPAddress ipAddress;
			public ushort HttpPort;
			public ushort SocksPort;
			public System.Collections.ArrayList Computers;
			public AmtMpsServerSerialize(){}
		}
		
		public AmtMpsServer(){}

		public AmtMpsServer(string name, UInt16 httpProxyPort, UInt16 socksProxyPort)
		{
			NetworkNameIdentity = new NetworkIdentity(name);
			HttpPort = httpProxyPort;
			SocksPort = socksProxyPort;
		}

		public AmtMpsServer(NetworkIdentity netNameId, UInt16 httpProxyPort, UInt16 socksProxyPort)
		{
			NetworkNameIdentity = netNameId;
			HttpPort = httpProxyPort;
			SocksPort = socksProxyPort;
		}


		public AmtMpsServer(string name, UInt16 httpProxyPort, UInt16 socksProxyPort, ForceIPOption forceIPOption, IPAddress ipAddress)
		{
			NetworkNameIdentity = new NetworkIdentity(name, forceIPOption, ipAddress);
			HttpPort = httpProxyPort;
			SocksPort = socksProxyPort;
		}

		public NetworkIdentity _NetworkNameIdentity;
		
		public NetworkIdentity NetworkNameIdentity {
			get { return _NetworkNameIdentity; }
			set { _NetworkNameIdentity = value; }
		}

		//A list of AMT System Objects
		public System.Collections.ArrayList Computers = new System.Collections.ArrayList();
		public UInt16 HttpPort;
		public UInt16 SocksPort;

		/// <summary>
		/// Needs NetworkNameIdentity to be set, because its properties are read without a check;
		/// the parameterless constructor leaves it null.
		/// </summary>
		public string Serialize()
		{
			AmtMpsServerSerialize t = new AmtMpsServerSerialize();
			t.networkName = NetworkNameIdentity.DisplayName;
			t.forceOption = NetworkNameIdentity.ForceIPOption;
			t.ipAddress = NetworkNameIdentity.IPAddress;
			t.HttpPort = HttpPort;
			t.SocksPort = SocksPort;
			t.Computers = new System.Collections.ArrayList();
			foreach (AmtSystem temp in Computers)
				t.Computers.Add(new AmtSerialSystemSettings(temp));
			return Utils.BytesToHex(Utils.SerializeBinary(t));
		}

		public static AmtMpsServer UnSerialize(string str)
		{
			AmtMpsServerSerialize ts = (AmtMpsServerSerialize)Utils.UnserializeBinary(Utils.HexToBytes(str));
			// A null result from the unserializer makes this method return null.
			if (ts == null) return null;
			AmtMpsServer t = new AmtMpsServer(ts.networkName, ts.HttpPort , ts.SocksPort, ts.forceOption, ts.ipAddress);
			t.Computers = new System.Collections.ArrayList();
			// Each stored settings object is turned back into a system and listed in the order it
			// was saved.
			foreach (AmtSerialSystemSettings temp in ts.Computers)
				t.Computers.Add(temp.GetSystem());
			return t;
		}

		public void AddComputer(AmtSystem computer)
		{
			// The HTTP proxy is built from the identity's web URL for HttpPort, and the SOCKS
			// proxy uses the default name with SocksPort.
			computer.HttpProxy = new WebProxy( NetworkNameIdentity.ToWebURL(HttpPort));
			computer.SocksProxy = new AmtRedirectorWrapper.SOCKSProxy();
			computer.SocksProxy.server = NetworkNameIdentity.DefaultName;
			computer.SocksProxy.port = this.SocksPort;
			// There is no duplicate check, so adding the same system twice lists it twice.
			Computers.Add(computer);
		}		
		
		/// <summary>
		/// Applies the same proxy wiring as AddComputer, but builds the HTTP proxy from host name
		/// and port and leaves Computers unchanged.
		/// </summary>
		public void SetProxy(AmtSystem computer)
		{
			computer.HttpProxy = new WebProxy(NetworkNameIdentity.DefaultName, HttpPort);
			computer.SocksProxy = new AmtRedirectorWrapper.SOCKSProxy();
			computer.SocksProxy.server = NetworkNameIdentity.DefaultName;
			computer.SocksProxy.port = this.SocksPort;
		}		

		
		public bool RemoveComputer(AmtSystem computer)
		{
			// Returns false when the system is not listed; otherwise ArrayList.Remove drops only
			// its first occurrence.
			if (Computers.Contains(computer) == false) return false;
			Computers.Remove (computer);
			return true;
		}
	}
}
