/*
 * Lists device GUIDs from RemoteControl_PremiumDevice, split by InstallStatus: one method returns
 * rows where it equals 1, the other returns rows where it differs from 1. Both read the whole
 * result through a reader disposed by using, and return a new list that is empty when nothing
 * matches.
 */
using Midalin.MW.OM.DataAccess;
using log4net;
using IXTADOR.Common.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Midalin.MW.OM.DataAccess.RemoteControl.PremiumRC
{
    public class PremiumRcUtil : Util
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static List<Guid> GetDevicesWithPremiumRcInstalled()
        {
            var deviceGuidList = new List<Guid>();
            using (IDataReader dataReader = SqlHelperGeneric.ExecuteReader(new ParameterizedQuery("select DeviceGuid from RemoteControl_PremiumDevice where InstallStatus = 1")))
            {
                while (dataReader.Read())
                {
                    // The cast expects DeviceGuid to arrive as a Guid; a NULL in that column comes
                    // back as DBNull, and the cast throws.
                    deviceGuidList.Add((Guid)dataReader["DeviceGuid"]);
                }
            }
            return deviceGuidList;
        }

        public static List<Guid> GetDevicesWithPremiumRcRemovedOrFailedInstall()
        {
            var deviceGuidList = new List<Guid>();
            // Under SQL comparison rules, a row whose InstallStatus is NULL matches neither this
            // query nor the one above.
            using (IDataReader dataReader = SqlHelperGeneric.ExecuteReader(new ParameterizedQuery("select DeviceGuid from RemoteControl_PremiumDevice where InstallStatus != 1")))
            {
                while (dataReader.Read())
                {
                    deviceGuidList.Add((Guid)dataReader["DeviceGuid"]);
                }
            }
            return deviceGuidList;
        }
    }
}
