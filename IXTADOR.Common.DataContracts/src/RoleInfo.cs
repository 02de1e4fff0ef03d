/*
 * Holds a role's id, its name and the list of permissions attached to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class RoleInfo
    {
        [DataMember]
        public int RoleId { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Permissions is not initialised here, so it stays null until it is assigned.
        /// </summary>
        [DataMember]
        public IList<Permission> Permissions { get; set; }
    }
}
