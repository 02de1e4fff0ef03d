/*
 * Data contract carrying a consent request's nonce and source address. GetUserConsent logs both
 * values and passes this object to the consent form.
 */
namespace LANRITOR.OM.Desktop
{
    using System.Runtime.Serialization;
    using System.Security;


    [DataContract(Namespace = "http://vendor.example/ManagedWorkplace/OMDesktop/2010_0")]
    public class UserConsentCredentials
    {
        #region Properties

        private string m_nounce;

        /// <summary>
        /// Neither member is required, so either may be absent from a message and then stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Nounce
        {
            get { return this.m_nounce; }
            set { this.m_nounce = value; }
        }

        private string m_address;

        [DataMember(IsRequired = false)]
        public string Address
        {
            get { return this.m_address; }
            set { this.m_address = value; }
        }
        #endregion
    }
}
