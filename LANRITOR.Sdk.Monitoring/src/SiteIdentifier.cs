using System;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// The unique identifier of a site.
    /// </summary>
    [Serializable]
    public struct SiteIdentifier
    {
        internal Guid guid;

        /// <summary>
        /// Returns a value that indicates whether two 
        /// <see cref="SiteIdentifier"/> instances are equal.
        /// </summary>
        /// <param name="a">The left side parameter.</param>
        /// <param name="b">The right side parameter.</param>
        /// <returns>
        /// If each instance represents the same or null, returns
        /// true.  Otherwise, returns false.
        /// </returns>
        public static bool operator ==(SiteIdentifier a, SiteIdentifier b)
        {
            return (a.guid == b.guid);
        }

        /// <summary>
        /// Returns a value that indicates whether two 
        /// <see cref="SiteIdentifier"/> instances are not equal.
        /// </summary>
        /// <param name="a">The left side parameter.</param>
        /// <param name="b">The right side parameter.</param>
        /// <returns>
        /// If the left and right each contain a different object, 
        /// returns true.
        /// If they are both refrences to the same object or null, 
        /// returns false.
        /// </returns>
        public static bool operator !=(SiteIdentifier a, SiteIdentifier b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            /* If parameter is null, return false */
            if (obj == null) {
                return false;
            }

            /* If parameter cannot be cast to SiteIdentifier, return false */
            var p = obj as SiteIdentifier?;
            if (p == null) {
                return false;
            }

            // Return true if the fields match:
            return (p.Value.guid == guid);
        }

        /// <summary>
        /// Checks whether the current <see cref="SiteIdentifier"/>
        /// matches the specified <see cref="SiteIdentifier"/>.
        /// </summary>
        /// <param name="s">The <see cref="SiteIdentifier"/> to compare
        /// to the current instance.</param>
        /// <returns>
        /// True if the two instances contain the same reference, 
        /// or both contain null. Otherwise, returns false.
        /// </returns>
        public bool Equals(SiteIdentifier s)
        {
            /* If parameter is null, return false */
            if ((object)s == null) {
                return false;
            }

            /* Return true if the objects have the same value */
            return (guid == s.guid);
        }

        /// <summary>
        /// Uses the 32-bit unsigned hash value of the underlying GUID
        /// to hash this object.
        /// </summary>
        /// <returns>The hash value for this <see cref="SiteIdentifier"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }

        /// <summary>
        /// Gets a string representation of the underlying GUID.
        /// </summary>
        /// <returns>The string representation of the GUID.</returns>
        public override string ToString()
        {
            return guid.ToString();
        }
    }
}
