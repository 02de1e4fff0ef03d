/*
 * Holds one received SNMP trap as serializable data: sender address, community, generic and
 * specific trap codes, sender uptime, enterprise OID, version, receive time, a GUID and the
 * variable bindings. RemoteAddress, Community and EnterpriseOid never return null, because their
 * fields start empty and both the constructor and the setters replace null with an empty string.
 */
using LANRITOR.Common.Snmp;
using System;
using System.Collections.Generic;
using System.Text;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.Snmp
{
    [Serializable()]
    public class SnmpTrapPdu
    {
        private string _remote_addr = string.Empty;
        private string _community = string.Empty;
        /// <summary>
        /// Null until set. The parameterless constructor leaves both trap-code fields null, and
        /// ToString then prints them as empty text.
        /// </summary>
        private SnmpGenericTrap? _generic_trap = null;
        private uint _remote_uptime = 0;
        private string _ent_oid = string.Empty;
        /// <summary>
        /// Starts empty with room for four bindings. The setter can replace it with any list,
        /// including null, which ToString tolerates.
        /// </summary>
        private List<VariableBinding> _varbindings = new List<VariableBinding>(4);
        private int _trapver = 0;
        /// <summary>
        /// Left at its default by the parameterless constructor; the full constructor stamps it
        /// with the current UTC time.
        /// </summary>
        private DateTime _receivedutc;
        private Guid _trapguid;
        private int? _specific_trap = null;

        public SnmpTrapPdu() : base()
        {
        }

        /// <summary>
        /// Fills every field except the bindings, which stay as the empty list, and turns null
        /// strings into empty ones.
        /// </summary>
        public SnmpTrapPdu(string remote_addr, string comm, SnmpGenericTrap genericType, uint rem_uptime, string ent_oid, int? specificTrap, int trapver, Guid trapguid)
        {
            _receivedutc = DateTime.UtcNow; // better to capture here as soon as it is instantiated
            _remote_addr = remote_addr ?? "";
            _community = comm ?? "";
            _generic_trap = genericType;
            _specific_trap = specificTrap;
            _remote_uptime = rem_uptime;
            _ent_oid = ent_oid ?? "";
            _trapver = trapver;
            _trapguid = trapguid;

        }

        public string RemoteAddress { get { return this._remote_addr; } set { this._remote_addr = value ?? ""; } }
        public string Community { get { return this._community; } set { this._community = value ?? ""; } }
        public SnmpGenericTrap? GenericTrap { get { return this._generic_trap; } set { this._generic_trap = value; } }
        public int? SpecificTrap { get { return _specific_trap; } set { this._specific_trap = value; } } // generic trap type = enterpirse specific

        public uint RemoteUptime { get { return this._remote_uptime; } set { _remote_uptime = value; } }
        public string EnterpriseOid { get { return this._ent_oid; } set { this._ent_oid = value ?? ""; } }

        /// <summary>
        /// Only versions 1 to 3 are kept and anything else becomes 0, so 2 stays 2 while 4 or -1 is
        /// stored as 0. The constructor assigns _trapver directly and skips this mapping.
        /// </summary>
        public int TrapVersion { get { return this._trapver; } set { this._trapver = (value < 1 || value > 3 ? 0 : value); } }

        public DateTime ReceivedTrapUtc { get { return this._receivedutc; } set { this._receivedutc = value; } }

        public Guid TrapGuid { get { return this._trapguid; } set { this._trapguid = value; } }

        public List<VariableBinding> VariableBindings { get { return this._varbindings; } set { this._varbindings = value; } }

        /// <summary>
        /// Writes one "Name: value" line per field, then five lines per binding. A null nullable
        /// field prints as empty text after its label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("RemoteAddress: " + this.RemoteAddress);
            sb.AppendLine("Community: " + this.Community);
            sb.AppendLine("EnterpriseOid: " + this.EnterpriseOid);
            sb.AppendLine("GenericTrap: " + this.GenericTrap.ToString());
            sb.AppendLine("ReceivedTrapUtc: " + this.ReceivedTrapUtc);
            sb.AppendLine("RemoteUptime: " + this.RemoteUptime);
            sb.AppendLine("SpecificTrap: " + this.SpecificTrap.ToString());
            sb.AppendLine("TrapGuid: " + this.TrapGuid);
            sb.AppendLine("TrapVersion: " + this.TrapVersion);
            sb.AppendLine("Var bindings: ");
            if (this.VariableBindings != null)
            {
                foreach (VariableBinding vbp in this.VariableBindings)
                {
                    sb.AppendLine("IsNumeric: " + vbp.IsNumeric.ToString());
                    sb.AppendLine("Oid: " + vbp.Oid);
                    sb.AppendLine("TrapGuid: " + vbp.TrapGuid);
                    sb.AppendLine("VarBindType: " + vbp.VarBindType);
                    sb.AppendLine("VarBindValue: " + vbp.VarBindValue);
                }
            }
            return sb.ToString();
        }

    }

    /// <summary>
    /// One variable binding of a trap: OID, type and value text, a numeric flag and a TrapGuid. The
    /// parameterless constructor leaves the three strings null, while the other constructor and the
    /// setters replace null with an empty string.
    /// </summary>
    [Serializable()]
    public class VariableBinding
    {
        private string _oid;
        private string _vbtype;
        private string _vbvalue;
        private bool _isnum;
        private Guid _trapguid;

        public VariableBinding()
        {
        }

        public VariableBinding(string oid, string vbtype, string vbvalue, bool isnum, Guid trapguid)
        {
            _oid = oid ?? "";
            _vbtype = vbtype ?? "";
            _vbvalue = vbvalue ?? "";
            _isnum = isnum;
            _trapguid = trapguid;
        }

        public string Oid { get { return this._oid; } set { this._oid = value ?? ""; } }
        public string VarBindType { get { return this._vbtype; } set { this._vbtype = value ?? ""; } }
        public string VarBindValue { get { return this._vbvalue; } set { this._vbvalue = value ?? ""; } }
        public bool IsNumeric { get { return this._isnum; } set { _isnum = value; } }
        public Guid TrapGuid { get { return this._trapguid; } set { this._trapguid = value; } }
    }

}
