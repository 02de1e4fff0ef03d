/*
 * Parses the buffer holding the record of the management engine's last TLS provisioning handshake
 * into public fields. Each field is read at a fixed offset with BitConverter in host byte order,
 * except the IP address.
 */
using System;
using System.Net;
namespace ManageabilityStack
{
    /// <summary>
    /// Store the data from the last ME TLS handshake 
    /// </summary>
    public class MeAuditRecord
    {

        public HeciMeInfo.ProvisioningTlsModeEnum ProvisioningTLSMode;
        public bool SecureDNS;
        public bool HostInitiated;
        public HeciMeInfo.HashAlgorithmEnum SelectedHashType;
        public Byte[] SelectedHashData;
        public Byte[] CaCertificateSerial1;
        public Byte[] CaCertificateSerial2;
        public Byte[] CaCertificateSerial3;
        public bool AdditionalCaSerialNums;
        public bool IsOemDefault;
        public bool IsTimeValid;
        public IPAddress ProvServerIP;
        public DateTime TlsStartTime;
        public string ProvServerFQDN;

        public MeAuditRecord(Byte[] buffer)
        {
            // Fields start at offset 16; the buffer must hold at least 173 bytes plus the host
            // name length, or BitConverter or Array.Copy throws.
            this.ProvisioningTLSMode = (HeciMeInfo.ProvisioningTlsModeEnum)buffer[16];
            this.SecureDNS = BitConverter.ToInt32(buffer, 17) != 0;
            this.HostInitiated = BitConverter.ToInt32(buffer, 21) != 0;
            this.SelectedHashType = (HeciMeInfo.HashAlgorithmEnum)BitConverter.ToInt32(buffer, 25);
            // Only hashSize bytes from offset 29 are kept; the three 16-byte serial numbers begin
            // at 93 whatever the hash type.
            int hashSize = HeciMeInfo.GetHashSize(this.SelectedHashType);
            this.SelectedHashData = new Byte[hashSize];
            Array.Copy(buffer, 29, this.SelectedHashData, 0, hashSize);
            this.CaCertificateSerial1 = new Byte[16];
            Array.Copy(buffer, 93, this.CaCertificateSerial1, 0, 16);
            this.CaCertificateSerial2 = new Byte[16];
            Array.Copy(buffer, 109, this.CaCertificateSerial2, 0, 16);
            this.CaCertificateSerial3 = new Byte[16];
            Array.Copy(buffer, 125, this.CaCertificateSerial3, 0, 16);
            this.AdditionalCaSerialNums = BitConverter.ToInt32(buffer, 141) != 0;
            this.IsOemDefault = BitConverter.ToInt32(buffer, 145) != 0;
            this.IsTimeValid = BitConverter.ToInt32(buffer, 149) != 0;
            //The IP is in network order, but BitConverter.ToUInt32 does not convert from network if the system is little endian.
            //instead we manually make it a byte array and reverse it, then pass that to the IPAddress class.
            byte[] ip = new byte[4];
            Array.Copy(buffer, 153, ip, 0, 4);
            Array.Reverse(ip);
            this.ProvServerIP = new IPAddress(ip);
            UInt16 TLSStartYear = BitConverter.ToUInt16(buffer, 157);
            UInt16 TLSStartMonth = BitConverter.ToUInt16(buffer, 159);
            UInt16 TLSStartDay = BitConverter.ToUInt16(buffer, 163);
            UInt16 TLSStartHour = BitConverter.ToUInt16(buffer, 165);
            UInt16 TLSStartMin = BitConverter.ToUInt16(buffer, 167);
            UInt16 TLSStartSec = BitConverter.ToUInt16(buffer, 169);
            // A zero year leaves TlsStartTime at default(DateTime); any other out-of-range part
            // makes the DateTime constructor throw.
            if (TLSStartYear != 0)
                this.TlsStartTime = new DateTime(TLSStartYear, TLSStartMonth, TLSStartDay, TLSStartHour, TLSStartMin, TLSStartSec);
            UInt16 hostNameLength = BitConverter.ToUInt16(buffer, 171);
            // A zero length leaves ProvServerFQDN null; otherwise that many bytes from offset 173
            // are decoded as UTF-8.
            if (hostNameLength > 0)
                this.ProvServerFQDN = System.Text.Encoding.UTF8.GetString(buffer, 173, hostNameLength);
        }

    }
}
