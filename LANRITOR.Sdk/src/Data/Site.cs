using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// A site as the host hands it to a service module.
    /// </summary>
    [Serializable]
    public class Site
    {
        internal SiteIdentifier _ident;
        internal string _name;

        public SiteIdentifier Ident { get { return _ident; } }

        public string Name { get { return _name; } }

        internal Site(SiteIdentifier ident, string name)
        {
            _ident = ident;
            _name = name;
        }
    }

    /// <summary>
    /// Contains a globally unique identifier for a site.
    /// </summary>
    [Serializable]
    public struct SiteIdentifier
    {
        internal Guid guid;

        internal SiteIdentifier(Guid guid)
        {
            this.guid = guid;
        }

        public static bool operator ==(SiteIdentifier a, SiteIdentifier b) { return a.guid == b.guid; }

        public static bool operator !=(SiteIdentifier a, SiteIdentifier b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is SiteIdentifier && ((SiteIdentifier)obj).guid == guid; }

        public override int GetHashCode() { return guid.GetHashCode(); }

        public override string ToString() { return guid.ToString(); }
    }
}
