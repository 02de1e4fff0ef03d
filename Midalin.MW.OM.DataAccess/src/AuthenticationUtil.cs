/*
 * Stores login credentials in an Authentication table and links them to devices and to the
 * device's IP addresses, by building parameterized SQL and running it through SqlHelperGeneric.
 * Private query builders each return a ParameterizedQuery, and the public methods run them in a
 * set order. Credential rows are keyed on user name, protocol, application type, password hash and
 * port; GetAuthenticationGuid inserts a row only when none matches, then reads its guid back.
 * Device links are replaced by deleting old rows before inserting new ones, with all four
 * statements passed together to ExecuteQueryListInTransaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using log4net;

using LANRITOR.Common;

namespace Midalin.MW.OM.DataAccess
{
	/// <summary>
	/// All members are static, so the class holds no state apart from the shared logger.
	/// </summary>
	public class AuthenticationUtil : Util
	{
        /// <summary>
        /// The logger is named after the declaring type, so every method here logs under one name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);



        /// <summary>
        /// Builds one parameter for each of the six credential fields, in a fixed order. The
        /// select, insert and update queries all use it, so a query that names only some of these
        /// parameters still receives all six.
        /// </summary>
        private static DbParameter[] SixAuthParameters(AuthenticationCredentials auth)
        {
            DbParameter[] parms = new DbParameter[]
            {
                 new SqlParameter("@UserName"        ,SqlDbType.NVarChar,64 )
                ,new SqlParameter("@PwdEncrypted"    ,SqlDbType.NVarChar,256)
                ,new SqlParameter("@PwdHash"         ,SqlDbType.NVarChar,256)
                ,new SqlParameter("@Protocol"        ,SqlDbType.NVarChar,20 )
                ,new SqlParameter("@Port"            ,SqlDbType.Int         )
                ,new SqlParameter("@ApplicationType" ,SqlDbType.NVarChar,50 )
            };

            // Each index must match the declaration order above; swapping two entries would send,
            // for example, the hash into @PwdEncrypted.
            parms[0].Value = auth.UserName;
            parms[1].Value = auth.Password;
            parms[2].Value = auth.PasswordHash;
            parms[3].Value = auth.Protocol;
            parms[4].Value = auth.Port;
            parms[5].Value = auth.ApplicationType;

            return parms;
        }

        public static ParameterizedQuery Query_AuthenticationTbl_AuthExists(AuthenticationCredentials auth) 
        {

            string query =
            @"
                select count(*) from Authentication 
                where
                         UserName            = @UserName
                    and  Protocol            = @Protocol
                    and  ApplicationType     = @ApplicationType
                    and isnull(PwdHash,'')   = isnull(@PwdHash,'')
                    and isnull(Port,0)       = isnull(@Port,0) ";

            DbParameter[] parms = SixAuthParameters(auth);


            return new ParameterizedQuery(query ,parms);

        }


        /// <summary>
        /// Uses the same filter as the count query, so a row counted there is the row returned
        /// here. If several rows match, more than one guid comes back.
        /// </summary>
        private static ParameterizedQuery Query_AuthenticationTbl_Select_AuthenticationGuid(AuthenticationCredentials auth) 
        {


            string query =
            @"
          select 
                 -- top(1) 
                 AuthenticationGuid
            from Authentication 
           where
                 UserName            = @UserName
            and  Protocol            = @Protocol
            and  ApplicationType     = @ApplicationType
            and isnull(PwdHash,'')   = isnull(@PwdHash,'')
            and isnull(Port,0)       = isnull(@Port,0)
        ";
             
            DbParameter[] parms = SixAuthParameters(auth);

            return new ParameterizedQuery(query ,parms);

        }


          /// <summary>
          /// Links a single device to a credential row.
          /// </summary>
          private static ParameterizedQuery Query_DeviceAuthenticationLinkTbl_Insert(Guid authenticationGuid, int deviceID) 
        {
            string query =
            @"
            insert DeviceAuthenticationLink  
            (
                DeviceID
               ,AuthenticationGuid
            )
            VALUES  
           (
                @DeviceID
               ,@AuthenticationGuid
            )
            ";
             
            DbParameter[] parms = new DbParameter[2];

            parms[0] = new SqlParameter("@DeviceID", deviceID);
            parms[1] = new SqlParameter("@AuthenticationGuid", authenticationGuid);

            return new ParameterizedQuery(query ,parms );

        }


        




        /// <summary>
        /// Inserts one link row for each IPAddress row of the device, all pointing at the same
        /// guid. A device with no IP rows gets no links and no error.
        /// </summary>
        private static ParameterizedQuery Query_IPAddressAuthenticationLinkTbl_Insert(Guid authenticationGuid, int deviceID)
        {

            string query =
            @"
            		insert IPAddressAuthenticationLink  
            (
                IP
               ,AuthenticationGuid
            )
          select
                 IP
                ,@AuthenticationGuid
            from IPAddress
           where DeviceID = @DeviceID";
             
            DbParameter[] parms = new DbParameter[2];

            parms[0] = new SqlParameter("@DeviceID", deviceID);
            parms[1] = new SqlParameter("@AuthenticationGuid", authenticationGuid);

            return new ParameterizedQuery(query ,parms );

        }

        /// <summary>
        /// Removes only the link between this device and this one guid. Other links of the device
        /// stay.
        /// </summary>
        public static ParameterizedQuery Query_DeviceAuthenticationLinkTbl_Delete(Guid authenticationGuid, int deviceID) 
        {
            string query =
            @"
            delete from DeviceAuthenticationLink  
            where
                  DeviceID = @DeviceID
              and AuthenticationGuid = @AuthenticationGuid";
             
            DbParameter[] parms = new DbParameter[2];

            parms[0] = new SqlParameter("@DeviceID", deviceID);
            parms[1] = new SqlParameter("@AuthenticationGuid", authenticationGuid);

            return new ParameterizedQuery(query ,parms );

        }


        /// <summary>
        /// Removes every credential link of the device, whatever the guid.
        /// </summary>
        public static ParameterizedQuery Query_DeviceAuthenticationLinkTbl_Delete( int deviceID) 
        {
            string query =
            @"
            delete from DeviceAuthenticationLink
            where DeviceID = @DeviceID";
             
            
            DbParameter parm = new SqlParameter("@DeviceID", deviceID);

            return new ParameterizedQuery(query ,parm );

        }



        /// <summary>
        /// Deletes links by IP, so a link on one of the device's IPs is removed even if it points
        /// at a different guid.
        /// </summary>
        private static ParameterizedQuery Query_IPAddressAuthenticationLinkTbl_Delete(int deviceID)
        {

            string query =
            @"
           delete IPAddressAuthenticationLink
           where IP in
            (
				select IP from IPAddress                               
                where DeviceID = @DeviceID
			)";
             
            DbParameter parm = new SqlParameter("@DeviceID", deviceID);

            return new ParameterizedQuery(query ,parm );

        }










        /// <summary>
        /// Rows are matched on ApplicationType and Protocol only, so every row with that pair is
        /// overwritten. Those two columns are left as they are because they form the filter.
        /// </summary>
        private static ParameterizedQuery Query_AuthenticationTbl_UpdateAuthRecord(AuthenticationCredentials auth)
        {

            string query =
            @"
       update Authentication
        set 
            UserName        = @UserName         
           ,PwdEncrypted    = @PwdEncrypted   
           ,PwdHash         = @PwdHash             
          -- ,Protocol            
           ,Port            = @Port               
         --  ,ApplicationType  
      where 
            ApplicationType = @ApplicationType 
        and Protocol        = @Protocol  ";
             
            DbParameter[] parms = SixAuthParameters(auth);


            return new ParameterizedQuery(query ,parms );

        }

        /// <summary>
        /// AuthenticationGuid is not supplied here; its value comes from the table and is read back
        /// by the guid select.
        /// </summary>
        private static ParameterizedQuery Query_AuthenticationTbl_InsertAuthRecord(AuthenticationCredentials auth)
        {

            string query =
            @"
         insert dbo.[Authentication]
        (
            UserName            
           ,PwdEncrypted        
           ,PwdHash             
           ,Protocol            
           ,Port                
           ,ApplicationType     
        )
        values
        (
            @UserName            
           ,@PwdEncrypted        
           ,@PwdHash             
           ,@Protocol            
           ,@Port                
           ,@ApplicationType
        )";
             
            DbParameter[] parms = SixAuthParameters(auth);

            return new ParameterizedQuery(query ,parms );

        }





		/// <summary>
		/// Replaces the device's links in order. Both deletes run before the inserts, so calling
		/// this twice with the same guid leaves one set of links, not duplicates.
		/// </summary>
		public static void UpdateDeviceCredentials(int deviceID, Guid authenticationGuid)
        {
            if ( logger.IsDebugEnabled) 
            {
                logger.DebugFormat ( "UpdateDeviceCredentials: guid({0}) ", authenticationGuid);
			}
			
			SqlHelperGeneric.ExecuteQueryListInTransaction
            (
                new ParameterizedQueryList()
                {
                   Query_DeviceAuthenticationLinkTbl_Delete(deviceID)
				  ,Query_IPAddressAuthenticationLinkTbl_Delete(deviceID)
                  ,Query_DeviceAuthenticationLinkTbl_Insert(         authenticationGuid, deviceID)
				  ,Query_IPAddressAuthenticationLinkTbl_Insert(      authenticationGuid, deviceID)
            }
            );

        }


        /// <summary>
        /// Runs the same two deletes as UpdateDeviceCredentials, without inserting, so the device
        /// ends with no credential links.
        /// </summary>
        public static void ClearDeviceCredentials(int deviceID)
        {
            if ( logger.IsDebugEnabled) 
            {
                logger.DebugFormat ( "ClearDeviceCredentials: dud({0}) ", deviceID);
			}
			
			SqlHelperGeneric.ExecuteQueryListInTransaction
            (
                new ParameterizedQueryList()
                {
                   Query_DeviceAuthenticationLinkTbl_Delete(         deviceID)
				  ,Query_IPAddressAuthenticationLinkTbl_Delete(      deviceID)
				}
            );

        }





    
        /// <summary>
        /// Get-or-create: returns the guid of the matching credential row, adding the row first if
        /// none exists.
        /// </summary>
        public static Guid GetAuthenticationGuid(AuthenticationCredentials deviceCredentials)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetAuthenticationGuid: name({0}) port({1}))"
                    , deviceCredentials.UserName
                    , deviceCredentials.Port
                    );

			}


            // count(*) comes back as an int, which is why the cast is used. Zero means no row
            // matches yet, so the credentials are inserted.
            if ((int)SqlHelperGeneric.ExecuteScalar(AuthenticationUtil.Query_AuthenticationTbl_AuthExists( deviceCredentials)) == 0)
            {
                SqlHelperGeneric.ExecuteNonQuery(AuthenticationUtil.Query_AuthenticationTbl_InsertAuthRecord(deviceCredentials), -1);
            }



            // Runs the same match as the count above, so after the insert the new row is found
            // here.
            return   (Guid)SqlHelperGeneric.ExecuteScalar(AuthenticationUtil.Query_AuthenticationTbl_Select_AuthenticationGuid(deviceCredentials));
		}





        /// <summary>
        /// Upsert keyed on ApplicationType and Protocol. The update runs first, and the insert runs
        /// only when it reports zero changed rows.
        /// </summary>
        public static void SetSiteCredentials(AuthenticationCredentials siteCredentials)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("SetSiteCredentials: name({0}) port({1}))"
                    , siteCredentials.UserName
                    , siteCredentials.Port
                    );

			}

			// Example: no row with the same ApplicationType and Protocol exists, so the update
			// changes 0 rows and the insert adds one. The next call finds that row and updates it
			// instead.
			if (SqlHelperGeneric.ExecuteNonQuery(AuthenticationUtil.Query_AuthenticationTbl_UpdateAuthRecord(siteCredentials), -1) == 0)
			{
				SqlHelperGeneric.ExecuteNonQuery(AuthenticationUtil.Query_AuthenticationTbl_InsertAuthRecord(siteCredentials), -1);
			}

		}

        /// <summary>
        /// Deletes every credential row with the fixed pair 'Site' and 'AMT' and returns the value
        /// from ExecuteNonQuery. It takes no parameters because both values are literals in the
        /// SQL.
        /// </summary>
        public static int DeleteSiteAMT()
        {
            ParameterizedQuery query = new ParameterizedQuery
            (
                @"
            delete Authentication
             where ApplicationType = 'Site'  
               and Protocol        = 'AMT'"
            );

            return SqlHelperGeneric.ExecuteNonQuery(query, -1);

        }


	}
}
