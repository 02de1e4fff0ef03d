using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Xml.Serialization;

namespace ManageabilityStack
{
	/// <summary>
	/// This is the structure of an alert received from the AMT ME.
	/// </summary>
	[Serializable]
	public class AmtAlert
	{
		public int TrapVersion = -1;
		public string Community = null;
		public IPAddress TrapSource = null;

		public uint TimeStamp = 0;				// Alert time #1
		public Guid PlatformGuid = new Guid();	// GUID
		public UInt16 SequenceNumber = 0;		// Alert sequence number
		public uint TimeStamp2 = 0;				// Alert time #2
		public UInt16 UtcOffset = 0;			// UTC offset

		public AmtEvent amtEvent;
		public object Tag;
		public DateTime ReceivedTime;

		/// <summary>
		/// Decode a received AMT Alert.
		/// </summary>
		/// <param name="buf">Input bytes received for an alert.</param>
		/// <param name="off">Start index of the alert message in the buffer.</param>
		/// <param name="len">Length of the alert message in the buffer.</param>
		public static AmtAlert DecodeAlert(byte[] buf, int off, int len)
		{
		    // Attempt to decode the ASN.1 BER encoded alert.
			BerSEQUENCE packet = BerSEQUENCE.DecodeBER(buf, off, len);
			
			// Create a new alert message and record the time this was received.
			AmtAlert alert = new AmtAlert();
			// Every structural check below returns null instead of throwing, so callers must treat
			// null as an undecodable packet. Positions count only the elements DecodeBER
			// recognised, because unknown tags are dropped.
			alert.ReceivedTime = DateTime.Now;
			
			// Verify the packet
			if (packet.sequence.Count != 1)							        return null;
			if (packet.sequence[0].GetType() != typeof(BerSEQUENCE))		return null;
			packet = (BerSEQUENCE)(packet.sequence[0]);
			
			// Alert, find the SEQUENCE starting the trap
			if (packet.sequence.Count != 3) return null;
			if (packet.sequence[0].GetType() != typeof(int)) return null;
			if ((int)packet.sequence[0] != 0) return null; // MUST BE ZERO

			alert.TrapVersion = (int)packet.sequence[0]; 
			if (packet.sequence[1].GetType() != typeof(BerOCTETS)) return null;
			alert.Community = ((BerOCTETS)packet.sequence[1]).GetString();
			
			// Trap, Find the SEQUENCE that holds the trap itself
			if (packet.sequence[2].GetType() != typeof(BerSEQUENCE)) return null;
			packet = (BerSEQUENCE)(packet.sequence[2]);
			// An SNMPv1 trap PDU has six fields: enterprise, agent address, generic trap, specific
			// trap, timestamp and variable bindings. Only the agent address, specific trap,
			// timestamp and bindings are read here.
			if (packet.sequence.Count != 6) return null;

			// Send side IP address.
			if (packet.sequence[1].GetType() != typeof(IPAddress)) return null;
			alert.TrapSource = (IPAddress)packet.sequence[1];
			
			// Make sure the event sensor type is a valid integer.
			if (packet.sequence[3].GetType() != typeof(int)) return null;
			// The specific trap number packs sensor type, event type and offset into its low three
			// bytes, so 0x123456 gives 0x12, 0x34 and 0x56. The cast keeps the bit pattern of a
			// negative integer.
			uint SpecificTrapType = (uint)(int)(packet.sequence[3]);
			
			// Create an AMT standard event.
			EventLogRecordType evt = new EventLogRecordType();
			evt.EventSensorType = (byte)((SpecificTrapType & 0xFF0000) >> 16);
			evt.EventType		= (byte)((SpecificTrapType & 0x00FF00) >> 8);
			evt.EventOffset		= (byte)(SpecificTrapType & 0x0000FF);

			// Make sure the timestamp is a valid UInt32;
			if (packet.sequence[4].GetType() != typeof(uint)) return null;
			alert.TimeStamp = (uint)(packet.sequence[4]);

			// VarBinds
			if (packet.sequence[5].GetType() != typeof(BerSEQUENCE)) return null;
			packet = (BerSEQUENCE)(packet.sequence[5]);
			// Exactly one variable binding is accepted, and its second element carries the binary
			// alert body.
			if (packet.sequence.Count != 1) return null;

			// VarBind
			if (packet.sequence[0].GetType() != typeof(BerSEQUENCE)) return null;
			packet = (BerSEQUENCE)(packet.sequence[0]);
			if (packet.sequence.Count != 2) return null;

			// OCTETS
			if (packet.sequence[1].GetType() != typeof(BerOCTETS)) return null;
			byte[] data = ((BerOCTETS)packet.sequence[1]).octets;
			// The fixed offsets below reach byte 45, so the lower bound keeps every read inside
			// the array.
			if (data.Length < 47 || data.Length > 110) return null; // Must between 47 and 110 bytes.

			byte[] x = new byte[16];
			Array.Copy(data, 0, x, 0, 16); // Copy the GUID over.
			// The Guid constructor reads its first three fields little-endian, so the text form
			// differs from the raw byte order.
			alert.PlatformGuid = new Guid(x);

			// BitConverter uses the machine's byte order for these multi-byte fields. Bytes 18 to
			// 21 are skipped.
			alert.SequenceNumber = BitConverter.ToUInt16(data, 16);	// Sequence Number
			alert.UtcOffset = BitConverter.ToUInt16(data, 22);		// UTC Offset
			byte SPInternalSensor = data[24];						// SP Internal Sensor.
			evt.EventSourceType = data[25];
			evt.EventSeverity = data[26];
			evt.DeviceAddress = data[27];
			evt.SensorNumber = data[28];
			evt.Entity = data[29];
			evt.EntityInstance = data[30];
			evt.EventData = new byte[8];							// Event data
			Array.Copy(data, 31, evt.EventData, 0, 8);

			byte HMACType = data[39];								// HMAC Type
			uint Challenge = BitConverter.ToUInt32(data, 40);		// Signature
			UInt16 Reserved = BitConverter.ToUInt16(data, 44);		// Reserved

			// Set the decoded AMT event
			alert.amtEvent = new AmtEvent(evt);
			// The event is stamped with the local receive time, not the packet's own TimeStamp.
			alert.amtEvent.TimeStamp = DateTime.Now;

			return alert;
		}
	}

	/// <summary>
	/// Data collected from an ASN.1 BER SEQUENCE.
	/// </summary>
	public class BerSEQUENCE
	{
		public ArrayList sequence = null;

		public BerSEQUENCE(ArrayList sequence)
		{
			this.sequence = sequence;
		}

		public override string ToString()
		{
			string str = "{";
			foreach (object obj in this.sequence)
			{
				// A length of 1 means only the opening brace has been written, so no separator is
				// needed yet.
				if (str.Length != 1)
				{
					str += ", ";
				}
				str += obj.ToString();
			}
			str += "}";
			return str;
		}

		public string GetDebugString()
		{
			return GetDebugString("");
		}

		public string GetDebugString(string ident)
		{
			string str = ident + "SEQUENCE:\r\n";
			str = str + ident + "{\r\n";
			foreach (object obj in this.sequence)
			{
				if (obj.GetType() == typeof(BerSEQUENCE))
				{
					str += ((BerSEQUENCE)obj).GetDebugString(ident + "   ");
				}
				if (obj.GetType() == typeof(BerOCTETS))
				{
					BerOCTETS objString = (BerOCTETS)obj;
					str = str + ident + "   OCTETS:\r\n";
					str = str + ident + "   {\r\n";
					str = str + ident + "      " + objString.ToString() + "\r\n";
					str = str + ident + "   }\r\n";
				}
				if (obj.GetType() == typeof(BerOID))
				{
					BerOID objOID = (BerOID)obj;
					str = str + ident + "   OID: " + objOID.ToString() + "\r\n";
				}
				if (obj.GetType() == typeof(int))
				{
					str = str + ident + "   INTEGER: " + ((int)obj).ToString() + "\r\n";
				}
				if (obj.GetType() == typeof(uint))
				{
					str = str + ident + "   UINTEGER: " + ((uint)obj).ToString() + "\r\n";
				}
				if (obj.GetType() == typeof(IPAddress))
				{
					str = str + ident + "   IPADDRESS: " + ((IPAddress)obj).ToString() + "\r\n";
				}
			}
			str = str + ident + "}\r\n";
			return str;
		}

		#region Static Data Decoding Methods
		/// <summary>
		/// Decode ASN.1 BER type using a precise number of bytes.
		/// </summary>
		/// <returns>Resulting SEQUENCE decoded from the buffer.</returns>
		/// <param name="buffer">Buffer with input bytes to decode.</param>
		/// <param name="off">Where in the buffer the decoding should start.</param>
		/// <param name="len">The number of bytes to decode.</param>
		public static BerSEQUENCE DecodeBER(byte[] buffer, int off, int len)
		{
			int i = off;
			// Clamping to the buffer length means an oversized len cannot read past the array.
			int end = Math.Min(off + len, buffer.Length);
			ArrayList sequence = new ArrayList();

			while (i < end)
			{
				// Each element needs at least a tag byte and a length byte. A truncated tail ends
				// decoding silently.
				if (i + 2 > end) break;
				byte type = buffer[i];
				int bytelen = buffer[i + 1];

				// Long-form lengths work this way: 0x81 takes one following byte and 0x82 takes
				// two big-endian bytes, so 82 01 2C gives 300. Advancing i by the extra bytes
				// keeps the content at i + 2 in every case below.
				if (bytelen == 0x81)
				{
					if (i + 3 > end) break;
					bytelen = buffer[i + 2]; i += 1;
				}
				else if (bytelen == 0x82)
				{
					if (i + 4 > end) break;
					bytelen = (buffer[i + 2] << 8) + buffer[i + 3]; i += 2;
				}

				// The element content must lie entirely within the range being decoded.
				if (i + 2 + bytelen > end) break;

				// Tags not listed are stepped over without adding anything, so positions in the
				// result count recognised elements only.
				switch (type)
				{
					case 0x02: // Integer
						// Big-endian content bytes are accumulated without sign extension, so 02
						// 02 01 00 gives 256 and a lone 0xFF gives 255. Bytes beyond four shift
						// the high ones out.
						int x = 0, TrapSpecificType = 0;
						while (x < bytelen)
						{
							TrapSpecificType <<= 8;
							TrapSpecificType += buffer[i + 2 + x];
							x++;
						}
						sequence.Add(TrapSpecificType);
						break;
					case 0x04: // OctetString
						byte[] octets = new byte[bytelen];
						Array.Copy(buffer, i + 2, octets, 0, bytelen);
						sequence.Add(new BerOCTETS(octets));
						break;
					case 0x40: // IP Address
						byte[] ipaddress = new byte[bytelen];
						Array.Copy(buffer, i + 2, ipaddress, 0, bytelen);
						sequence.Add(new IPAddress(ipaddress));
						break;
					case 0x43: // Unsigned integer
						if (bytelen != 0)
						{
							byte[] uintbuf = new byte[4];
							// Content longer than four bytes is cut to its first four. Empty
							// content adds 0.
							Array.Copy(buffer, i + 2, uintbuf, 0, Math.Min(bytelen, 4));
							uint uinteger = 0;
							for (int k = 0; k < Math.Min(bytelen, 4); k++) uinteger = (uinteger << 8) | uintbuf[k];
							sequence.Add(uinteger);
						}
						else { sequence.Add((uint)0); }
						break;
					case 0x06: // OID
						if (bytelen == 0) break;
						ArrayList oid = new ArrayList();
						int val1;
						int val2 = buffer[i + 2];
						// The first byte packs two arcs as 40 * a + b, so 43 gives 1 and 3.
						oid.Add(val2 / 40); oid.Add(val2 % 40);
						for (int j = 1; j < bytelen; j++)
						{
							val1 = buffer[i + 2 + j];
							// A set high bit joins the byte with the next one, so 0x86 0x48 gives
							// 6 * 128 + 72 = 840.
							if ((val1 & 0x80) != 0 && (j + 1) < bytelen)
							{
								val1 = ((val1 & 0x7F) << 7) + buffer[i + 3 + j];
								oid.Add(val1); j++;
							}
							else
							{
								oid.Add(val1);
							}
						}
						sequence.Add(new BerOID((int[])oid.ToArray(typeof(int))));
						break;
					case 0x30: // Sequence
					case 0xA4: // Trap PDU
						// SEQUENCE and the trap PDU tag recurse over exactly their content bytes.
						sequence.Add(DecodeBER(buffer, i + 2, bytelen));
						break;
				}

				// This skips the two header bytes plus the content. Any long-form length bytes
				// were already added to i.
				i += bytelen + 2;
			}

			return new BerSEQUENCE(sequence);
		}
		#endregion
	}


	/// <summary>
	/// An object identifier.
	/// </summary>
	public class BerOID
	{
		public int[] oid = null;

		public BerOID(int[] oid)
		{
			this.oid = oid;
		}

		public override string ToString()
		{
			string str = "\"";
			for (int i = 0; i < oid.Length; i++)
			{
				if (str.Length != 1)
				{
					str += ".";
				}
				str += oid[i].ToString();
			}
			str += "\"";
			return str;
		}
	}

	/// <summary>
	/// Octets of data decoded from a BER packet.
	/// </summary>
	public class BerOCTETS
	{
		public byte[] octets = null;
		public bool text = false;

		public BerOCTETS(byte[] octets)
		{
			// text becomes false if any zero byte appears, and ToString then prints
			// comma-separated hex instead of quoted UTF-8. Empty content counts as text.
			this.octets = octets;
			text = true;
			foreach (byte b in octets)
			{
				if (b == 0) { text = false; break; }
			}
		}

		public BerOCTETS(byte[] octets, bool text)
		{
			this.octets = octets;
			this.text = text;
		}

		public string GetString()
		{
			// Decodes as UTF-8 regardless of the text flag.
			return System.Text.Encoding.UTF8.GetString(octets, 0, octets.Length);
		}

		public override string ToString()
		{
			if (text)
			{
				return "\"" + System.Text.Encoding.UTF8.GetString(octets, 0, octets.Length) + "\"";
			}
			else
			{
				string str = "\"";
				for (int i = 0; i < octets.Length; i++)
				{
					if (str.Length != 1)
					{
						str += ",";
					}
					str += octets[i].ToString("X2");
				}
				str += "\"";
				return str;
			}
		}
	}
}
