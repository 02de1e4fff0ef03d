/*
 * Request body for creating an account. It takes a name plus an origin that defaults to the
 * ManagedWorkplace member name, so callers usually set only name.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model
{
    [Serializable]
    public class SyberaAccountCreatModel
    {
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "origin")]
        public string origin { get; set; } = SyberaAccountOriginType.ManagedWorkplace.ToString();
    }
}
