using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using log4net;
using System.Security.Cryptography;
using LANRITOR.Security.CredentialManagement;
using LANRITOR.Security.Cryptography;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
    #region DataAdapter

    /// <summary>
    /// Marshal between Credentials and database entities
    /// </summary>
    public sealed class DataAdapter
    {
        #region Protected Data
        /// <summary>
        /// The logger
        /// </summary>
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static string PRIMARY_KEY_NAME = "CredentialGuid";
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DataAdapter"/> class.
        /// </summary>
        public DataAdapter()
        {          
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initialize credential object with data retrieved from database
        /// </summary>
        /// <param name="attributes">Credential attributes</param>
        /// <param name="credentialType">The concrete type of credential</param>
        /// <param name="cryptoService">The cryptographic service</param>
        /// <returns>An intialized credential</returns>
        private static Credential CreateCredential(DataRow[] attributes
                                                    , Type credentialType
                                                    , CryptoService cryptoService)
        {

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("Create Credential called with Credential Type: {0}"
                                    , credentialType.FullName);
            }

            // credentialType must derive from Credential and have a public parameterless
            // constructor; otherwise the cast yields null or the creation throws.
            Credential credential = Activator.CreateInstance(credentialType) as Credential;
            // get the set id to hook it up with the credential set

            Guid setGuid = (Guid)attributes[0]["CredentialSetGuid"];

            // Every public property is matched to an attribute row by its name.
            PropertyInfo[] properties = credentialType.GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];

                // get attribute data 
                DataRow row = (from a in attributes
                               where (((string)a["Name"]) == property.Name)
                               select a).FirstOrDefault();
              
            
                // map credential set identifier to credential
                // this is a little shady but we know that primary key on database will always have
                // the same name as property on credential object
                if (property.Name == PRIMARY_KEY_NAME)
                {
                    // The key property takes the set GUID from the first attribute row, so
                    // attributes must not be empty.
                    property.SetValue(credential, setGuid, null);                    
                }
                else if (row != null)
                {
                    // but we are also assuming that datatypes in DB and CLR will ALWAYS match up
                    
                    // grab the datatype
                    Type datatype = property.PropertyType;

                    // correct for enums
                    if (datatype.IsEnum)
                    {
                        // Enums are mapped through their underlying type, so an int-backed enum
                        // reads NumericValue as Int32.
                        datatype = System.Enum.GetUnderlyingType(datatype);
                    }

                    // CLR: String -> Database: TextValue
                    // CLR: Byte[] -> Database: BinaryValue
                    // CLR: int    -> Database: NumericValue
                    if (datatype == typeof(System.String))
                    {
                        // Sensitive strings are stored encrypted as Unicode bytes in BinaryValue,
                        // not in TextValue.
                        if (Attribute.GetCustomAttribute(property, typeof(SensitiveDataAttribute)) != null)
                        {
                            if (!LANRITOR.Common.Utils.IsDbObjectNull(row["BinaryValue"]))
                            {
                                // This decrypts again, so rows already passed through Decrypt must
                                // not reach here.
                                byte[] decryptedValue = cryptoService.SymmetricDecrypt((byte[])row["BinaryValue"]);
                                string value = System.Text.Encoding.Unicode.GetString(decryptedValue);
                                property.SetValue(credential, value, null);
                            }
                        }
                        else
                        {
                            if (!LANRITOR.Common.Utils.IsDbObjectNull(row["TextValue"]))
                            {
                                string value = Convert.ToString(row["TextValue"]);
                                property.SetValue(credential, value, null);
                            }
                        }
                        
                    }
                    else if(datatype == typeof(System.Byte[]))
                    {
                        if (!LANRITOR.Common.Utils.IsDbObjectNull(row["BinaryValue"]))
                        {
                            property.SetValue(credential, row["BinaryValue"], null);
                        }                        
                    }
                    else if(datatype == typeof(System.Double))
                    {
                        // Double is assigned the stored value without conversion, so the column's
                        // type must already be double.
                        if (!LANRITOR.Common.Utils.IsDbObjectNull(row["NumericValue"]))
                        {
                            property.SetValue(credential, row["NumericValue"], null);
                        }    
                    }
                    else if(datatype == typeof(System.Int32))
                    {
                        if (!LANRITOR.Common.Utils.IsDbObjectNull(row["NumericValue"]))
                        {
                            // Int32 values are converted because the numeric column may hold a
                            // wider type.
                            property.SetValue(credential, Convert.ToInt32(row["NumericValue"]), null);                      
                        }
                    }
                }
                
            }
            return credential;
        }      
        #endregion

        #region Static methods
        
        /// <summary>
        /// Initialize a credential set object with credentials retrieved from database
        /// </summary>
        /// <param name="set">The set of credentials</param>
        /// <param name="attributes">The set of credential attributes</param>
        /// <param name="objectLinks">The object links</param>
        /// <param name="credentialType">The concrete type of credential within each credential set</param>
        /// <param name="cryptoService">The cryptographic service</param>
        /// <returns>An initialized credential set</returns>
        public static CredentialSet CreateCredentialSet(DataRow set, 
                                                        DataRow[] attributes, 
                                                        DataRow[] objectLinks,
                                                        Type credentialType, 
                                                        CryptoService cryptoService)
        {            
            CredentialSet credentialSet = new CredentialSet();
           
            // The stored ID is cast straight to the enum; an unknown ID yields an undefined enum
            // value without error.
            credentialSet.Authentication = (AuthenticationType)set["AuthenticationTypeID"];
            credentialSet.Credential = CreateCredential( attributes,credentialType,cryptoService);
            credentialSet.CredentialSetGuid = (Guid)set["CredentialSetGuid"];            
            credentialSet.Note = !LANRITOR.Common.Utils.IsDbObjectNull(set["Note"]) ? (string)set["Note"] : null;

            foreach (DataRow item in objectLinks)
            {
                // TargetScope is overwritten on every link, so the last link decides the scope;
                // device links add to the list while any other scope keeps only the last customer
                // GUID.
                credentialSet.TargetScope = (TargetScopeType)item["SecurableTypeID"];
                if (credentialSet.TargetScope == TargetScopeType.Device)
                {
                    credentialSet.Devices.Add((Guid)item["ObjectGuid"]);
                }
                else
                {
                    credentialSet.CustomerGuid = (Guid)item["ObjectGuid"];
                }
            }

            // return the credential set
            return credentialSet;
        }

        /// <summary>
        /// Decrypt encrypted values
        /// </summary>
        /// <param name="attributes">The set of attributes for a particular credential set</param>
        /// <param name="cryptoService">The service who know how to do the heavy lifting</param>
        public static void Decrypt(DataRow[] attributes, CryptoService cryptoService)
        {
            foreach (DataRow attribute in attributes)
            {
                // Only flagged rows with a non-null binary value change; rows are modified in
                // place.
                if ((bool)attribute["IsEncrypted"] == true && !LANRITOR.Common.Utils.IsDbObjectNull(attribute["BinaryValue"]))
                {
                    attribute["BinaryValue"] = cryptoService.SymmetricDecrypt((byte[])attribute["BinaryValue"]);
                }
            }
        }

        /// <summary>
        /// Encrypt credential attributes
        /// </summary>
        /// <param name="attributes">The set of attributes to encrypt</param>
        /// <param name="cryptoService">The service that knows how to perform heavy lifiting</param>
        public static void Encrypt(DataRow[] attributes, CryptoService cryptoService)
        {
            foreach (DataRow attribute in attributes)
            {
                // Encrypt mirrors Decrypt; calling it twice encrypts twice.
                if ((bool)attribute["IsEncrypted"] == true && !LANRITOR.Common.Utils.IsDbObjectNull(attribute["BinaryValue"]))
                {
                    attribute["BinaryValue"] = cryptoService.SymmetricEncrypt((byte[])attribute["BinaryValue"]);
                }
            }
        }        
        #endregion
    }
    #endregion
}
