/*
 * Gives OMProxySettings a list of allowed connections, which the constructor sets to an empty list
 * so that new instances start with a non-null list.
 */
using IXTADOR.Common.Common;
using System.Collections.Generic;

namespace IXTADOR.Common.DataContracts
{
    public partial class OMProxySettings
    {
        public List<AllowedConnection> AllowedConnections { get; set; }
        public OMProxySettings()
        {
            this.AllowedConnections = new List<AllowedConnection>();
        }
    }
}
