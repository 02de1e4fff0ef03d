/*
 * Reads and writes antivirus records (cloud care agents, policies, actions, alert event types,
 * devices, device services, NICs, service configurations, time servers and time zones) through an
 * Entity Framework ObjectContext of type AvEntities. There are two families of methods. The static
 * ones, plus SaveInstanceAVCC_alert_event_types, open a fresh context from EntityContextManager in
 * a using block for each call. The Instance ones reuse the single context the constructor creates,
 * which lives until Dispose or Close. Almost every method catches any exception, logs it at error
 * level and returns a default such as false, null, an empty list or -1, so callers learn of
 * failure only from that value. Lookups by key use SingleOrDefault, so more than one match counts
 * as an error. Updates load the stored row first and then copy values onto it with
 * ApplyCurrentValues.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Reflection;
using Midalin.MW.OM.DataAccess.Util;
using System.Data.Objects;

using LANRITOR.DataAccess.Sql.Entities;
namespace Midalin.MW.OM.DataAccess.Antivirus
{
    /// <summary>
    /// Implements IDisposable because an instance owns a long-lived AvEntities context. Use it in a
    /// using block or call Dispose or Close when done; otherwise the context is released only by
    /// the finalizer. Static members need no instance and manage their own contexts.
    /// </summary>
    public class AvDalService : IDisposable
    {
        /// <summary>
        /// Context shared by every Instance method that reads this field, created once by the
        /// constructor and set to null by Dispose(true). Entities read through it stay tracked, so
        /// a change made to a returned object is written by the next SaveChanges from any instance
        /// method. ObjectContext is not thread-safe, so an instance should be used from one thread
        /// at a time.
        /// </summary>
        private AvEntities avEntities;

        /// <summary>
        /// Model name passed to EntityContextManager.GetObjectContext each time this class opens a
        /// context, both in the constructor and in every per-call method.
        /// </summary>
        internal const string AV_ENTITY_MODEL = "AvEntities";

        // logging
        private static readonly ILog logger = LogManager.GetLogger
          (MethodBase.GetCurrentMethod().DeclaringType);
        

        /// <summary>
        /// Opens the instance context up front, so a failure to create it surfaces here rather than
        /// in a later query.
        /// </summary>
        public AvDalService()
        {
            try
            {
                avEntities =  EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL);
            }
            catch (Exception ex)
            {
                // Unlike the data methods, the constructor logs and then rethrows the same
                // exception object, so a caller never receives an instance whose context was not
                // created.
                logger.ErrorFormat("AvDalService: ex({0})",ex);
                throw ex;
            }
        }

        /// <summary>
        /// Runs only when neither Dispose nor Close was called, because Close calls
        /// GC.SuppressFinalize.
        /// </summary>
        ~AvDalService()
        {
            // Dispose(bool) releases the context only when disposing is true, so on the finalizer
            // path this is the step that disposes it.
            if (avEntities != null)
                avEntities.Dispose();
                      
            Dispose(false);
        }

        #region IDisposable Implementation

        /// <summary>
        /// Set only on the disposing path, so a second Dispose or Close finds it true and does
        /// nothing.
        /// </summary>
        private bool IsDisposed = false;
        /// <summary>
        /// Delegates to Close, so Dispose and Close are interchangeable: both run the same cleanup
        /// and suppress finalization.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        /// <summary>
        /// With disposing true, disposes the open connection and then the context, and clears the
        /// field. If the instance is already disposed, it returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (avEntities != null)
                    {
                        // The connection is disposed here only when it is open; a closed one is
                        // left to the context's own Dispose two lines down.
                        if (avEntities.Connection != null
                            && avEntities.Connection.State == ConnectionState.Open)
                        {
                            avEntities.Connection.Dispose();
                        }
                        avEntities.Dispose();
                        // Once the field is null, any Instance method that uses it throws inside
                        // its own try block, logs an error and returns its default value, so those
                        // methods must be called before Dispose or Close.
                        avEntities = null;
                    }

                    IsDisposed = true;
                }
            }
        }

        #endregion



        /// <summary>
        /// Disposes the instance and tells the garbage collector not to run the finalizer, since
        /// the context is already released.
        /// </summary>
        public void Close()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Returns the DeviceGuid of the agent linked to each AVCC_devices row whose policy_id
        /// equals policyID. The projection follows the AV_CloudCareAgent navigation property, so
        /// Entity Framework runs it as one joined query and only Guids come back. There is no
        /// Distinct, so two device rows linked to the same agent give that Guid twice.
        /// </summary>
        public List<Guid> FindInstanceAllDevices(int policyID)
        {
            // Starts as an empty list, so a caught exception still yields an empty result rather
            // than null.
            List<Guid> deviceList = new List<Guid>();
            try
            {
                deviceList = avEntities.AVCC_devices
                                                          .Where(d => d.policy_id == policyID)
                                                          .Select(d => d.AV_CloudCareAgent.DeviceGuid).ToList();
                // The IsDebugEnabled guard skips building the message when debug logging is off;
                // the same pattern recurs throughout the class.
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindInstanceAllDevices: devices({0})", deviceList.Count());
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindInstanceAllDevices: error({0})", ex);
            }

            return deviceList;
        }

        /// <summary>
        /// Same projection as the policy overload with no filter: one Guid per AVCC_devices row,
        /// read through the shared context, and an empty list when the query fails.
        /// </summary>
        public List<Guid> FindInstanceAllDevices()
        {
            List<Guid> deviceList = new List<Guid>();
            try
            {
                deviceList = avEntities.AVCC_devices.Select(d => d.AV_CloudCareAgent.DeviceGuid).ToList();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindInstanceAllDevices: devices({0})", deviceList.Count());
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindInstanceAllDevices: error({0})", ex);
            }
            return deviceList;
        }

        /*
        * AV_CloudCareAgents
        */
        public static bool AddAV_CloudCareAgent(AV_CloudCareAgent agent)
        {
            // AddAV_CloudCareAgent inserts the agent through a context opened for this call alone
            // and returns true once SaveChanges succeeds. A duplicate key or any other database
            // error is logged and yields false.
            bool success = false;
            try
            {
                // The using block disposes this per-call context on every path, including when
                // SaveChanges throws and control jumps to the catch.
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    avEntities.AV_CloudCareAgent.AddObject(agent);
                    avEntities.SaveChanges();

                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("AddAV_CloudCareAgent: agent({0})", agent.ToString());
                    }

                    // Set only after SaveChanges returns, so true means the row was written.
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddAV_CloudCareAgent: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Instance counterpart of AddAV_CloudCareAgent that adds to the shared context. If
        /// SaveChanges fails, the agent remains in that context in the Added state, so the next
        /// SaveChanges by another instance method on this object tries to insert it again.
        /// </summary>
        public bool AddInstanceAV_CloudCareAgent(AV_CloudCareAgent agent)
        {
            // This log call sits outside the try. With debug logging on, a null agent therefore
            // throws NullReferenceException to the caller instead of returning false.
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("AddInstanceAV_CloudCareAgent: agent({0})", agent.ToString());
            }
            bool success = false;
            try
            {
                avEntities.AV_CloudCareAgent.AddObject(agent);
                avEntities.SaveChanges();
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddInstanceAV_CloudCareAgent: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Looks up the single agent with the given DeviceGuid in a per-call context. It returns
        /// null when none matches, and also when more than one matches, because SingleOrDefault
        /// then throws and the catch logs it.
        /// </summary>
        public static AV_CloudCareAgent FindAV_CloudCareAgent(Guid deviceGuid)
        {
            AV_CloudCareAgent agent = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    agent = avEntities.AV_CloudCareAgent
                                                .Where(a => a.DeviceGuid == deviceGuid)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAV_CloudCareAgent: agent({0})", agent != null ? agent.ToString():"null");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_CloudCareAgent: error({0})", ex);
            }
            return agent;
        }

        /// <summary>
        /// Same lookup as FindAV_CloudCareAgent(Guid), but through the shared context. The returned
        /// agent stays tracked, and later edits to it are saved by the next instance SaveChanges.
        /// </summary>
        public AV_CloudCareAgent FindInstanceAV_CloudCareAgent(Guid deviceGuid)
        {
            AV_CloudCareAgent agent = null;
            try
            {
                agent = avEntities.AV_CloudCareAgent
                                            .Where(a => a.DeviceGuid == deviceGuid)
                                            .SingleOrDefault();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindAV_InstanceCloudCareAgent: agent({0})", agent != null ? agent.ToString(): "null");
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_InstanceCloudCareAgent: error({0})", ex);
            }
            return agent;
        }

        /// <summary>
        /// Overload keyed on DeviceID instead of DeviceGuid, with the same null result for no
        /// match, several matches or a failure.
        /// </summary>
        public static AV_CloudCareAgent FindAV_CloudCareAgent(int deviceID)
        {
            AV_CloudCareAgent agent = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    agent = avEntities.AV_CloudCareAgent
                                                .Where(a => a.DeviceID == deviceID)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAV_CloudCareAgent: agent({0})",agent != null ?agent.ToString():"null");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_CloudCareAgent: error({0})", ex);
            }
            return agent;
        }

        /// <summary>
        /// Loads every AV_CloudCareAgent row into a list; Select(a =&gt; a) returns the rows
        /// unchanged. It returns an empty list both when the table is empty and when the query
        /// fails, so callers can't tell those cases apart.
        /// </summary>
        public static List<AV_CloudCareAgent> FindAV_CloudCareAgents()
        {
            List<AV_CloudCareAgent> agents = new List<AV_CloudCareAgent>();
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    agents = avEntities.AV_CloudCareAgent.Select(a => a).ToList();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAV_CloudCareAgents: count({0})", agents != null ? agents.Count : -1);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_CloudCareAgents: error({0})", ex);
            }
            return agents;
        }

        /// <summary>
        /// Shared-context version of FindAV_CloudCareAgents. Every returned agent becomes tracked
        /// by the instance context.
        /// </summary>
        public List<AV_CloudCareAgent> FindInstanceAV_CloudCareAgents()
        {
            List<AV_CloudCareAgent> agents = new List<AV_CloudCareAgent>();
            try
            {
                agents = avEntities.AV_CloudCareAgent.Select(a => a).ToList();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindInstanceAV_CloudCareAgents: count({0})", agents != null ? agents.Count : -1);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindInstanceAV_CloudCareAgents: error({0})", ex);
            }
            return agents;
        }

        /// <summary>
        /// Returns only the DeviceGuid column of each agent, read through the shared context.
        /// Because the projection is of scalars, no agent objects are loaded or tracked.
        /// </summary>
        public List<Guid> FindAV_CloudCareAgentDeviceGuids()
        {
            List<Guid> guids = new List<Guid>();
            try
            {
                guids = avEntities.AV_CloudCareAgent.Select(a => a.DeviceGuid).ToList();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindAV_CloudCareAgentDeviceGuids: count({0})", guids != null ? guids.Count:-1);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_CloudCareAgentDeviceGuids: error({0})", ex);
            }
            return guids;
        }


        /// <summary>
        /// Deletes the one agent whose DeviceGuid matches. It returns false with a debug message
        /// when no agent has that Guid, and false after an error log when the lookup or SaveChanges
        /// throws, for example when several agents match.
        /// </summary>
        public static bool DeleteAV_CloudCareAgent(Guid deviceGuid)
        {
            bool success = false;
            AV_CloudCareAgent agent = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    agent = avEntities.AV_CloudCareAgent
                                                .Where(a => a.DeviceGuid == deviceGuid)
                                                .SingleOrDefault();
                    // The row must be loaded and tracked before DeleteObject can mark it deleted;
                    // SaveChanges then issues the DELETE.
                    if (agent != null)
                    {
                        avEntities.DeleteObject(agent);
                        avEntities.SaveChanges();
                        success = true;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAV_CloudCareAgent: agent({0})", agent.ToString());
                        }
                    }
                    else
                    {
                        logger.DebugFormat("DeleteAV_CloudCareAgent: agent({0}) not found", deviceGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAV_CloudCareAgent: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Shared-context version of DeleteAV_CloudCareAgent, with the same return rules.
        /// </summary>
        public bool DeleteInstanceAV_CloudCareAgent(Guid deviceGuid)
        {
            bool success = false;
            AV_CloudCareAgent agent = null;
            try
            {
                agent = avEntities.AV_CloudCareAgent
                                            .Where(a => a.DeviceGuid == deviceGuid)
                                            .SingleOrDefault();
                if (agent != null)
                {
                    avEntities.DeleteObject(agent);
                    avEntities.SaveChanges();
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("DeleteInstanceAV_CloudCareAgent: agent({0})", agent.ToString());
                    }
                }
                else
                {
                    logger.DebugFormat("DeleteInstanceAV_CloudCareAgent: agent({0}) not found", deviceGuid);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteInstanceAV_CloudCareAgent: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Sets only LastContact on the matching agent and saves. A missing agent is skipped
        /// without a log entry and errors are only logged; the void return gives the caller no
        /// signal of either.
        /// </summary>
        public static void UpdateAV_CloudCareAgent(Guid deviceGuid, DateTime lastContact)
        {
            AV_CloudCareAgent agent;

            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    agent = avEntities.AV_CloudCareAgent
                                            .Where(a => a.DeviceGuid == deviceGuid)
                                             .SingleOrDefault();
                    if (agent != null)
                    {
                        agent.LastContact = lastContact;
                        avEntities.SaveChanges();
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("UpdateAVCC_CloudCareAgent: lastContact agent({0})", agent.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAVCC_CloudCareAgent: error({0})", ex);
            }

        }

        /// <summary>
        /// Overwrites State and Status together on the agent with the given DeviceGuid and leaves
        /// every other column as stored. No match and failure both end quietly apart from the error
        /// log.
        /// </summary>
        public static void UpdateAV_CloudCareAgent(Guid deviceGuid, int state, int status)
        {
            AV_CloudCareAgent agent;

            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    agent = avEntities.AV_CloudCareAgent
                                            .Where(a => a.DeviceGuid == deviceGuid)
                                             .SingleOrDefault();
                    if (agent != null)
                    {
                        agent.State = state;
                        agent.Status = status;
                        avEntities.SaveChanges();
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("UpdateAVCC_CloudCareAgent: agent({0})", agent.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAVCC_CloudCareAgent: error({0})", ex);
            }

        }
        /// <summary>
        /// Shared-context version of the state and status update. Unlike the static one, it returns
        /// true only when a matching agent was found and saved.
        /// </summary>
        public bool UpdateInstanceAV_CloudCareAgent(Guid deviceGuid, int state, int status)
        {
            bool success = false;
            try
            {
                AV_CloudCareAgent agent = avEntities.AV_CloudCareAgent
                                        .Where(a => a.DeviceGuid == deviceGuid)
                                         .SingleOrDefault();
                if (agent != null)
                {
                    agent.State = state;
                    agent.Status = status;
                    avEntities.SaveChanges();
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UpdateInstanceAVCC_CloudCareAgent: agent({0})", agent.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateInstanceAVCC_CloudCareAgent: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Replaces the stored agent's values with those of newAgent, a detached object. The lookup
        /// by DeviceGuid confirms the row exists and loads it into the context, which
        /// ApplyCurrentValues needs: that call copies scalar properties from newAgent onto the
        /// tracked entity with newAgent's entity key and throws when none is tracked. No match
        /// returns false without a log entry.
        /// </summary>
        public static bool UpdateAV_CloudCareAgent(AV_CloudCareAgent newAgent)
        {
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    AV_CloudCareAgent oldAgent = avEntities.AV_CloudCareAgent
                                            .Where(a => a.DeviceGuid == newAgent.DeviceGuid)
                                             .SingleOrDefault();
                    if (oldAgent != null)
                    {
                        // Only scalar values are copied; newAgent's navigation properties and
                        // related objects are not applied.
                        avEntities.AV_CloudCareAgent.ApplyCurrentValues(newAgent);
                        avEntities.SaveChanges();
                        success = true;
                        if (logger.IsDebugEnabled)
                        {
                            // oldAgent is the tracked object that ApplyCurrentValues just changed,
                            // so this log shows the new values.
                            logger.DebugFormat("UpdateInstanceAVCC_CloudCareAgent: agent({0})", oldAgent.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateInstanceAVCC_CloudCareAgent: error({0})", ex);
            }
            return success;
        }
        /// <summary>
        /// Shared-context version of UpdateAV_CloudCareAgent(AV_CloudCareAgent). It returns false
        /// without logging when no agent has newAgent's DeviceGuid.
        /// </summary>
        public bool UpdateInstanceAV_CloudCareAgent(AV_CloudCareAgent newAgent)
        {
            bool success = false;
            try
            {
                AV_CloudCareAgent oldAgent = avEntities.AV_CloudCareAgent
                                        .Where(a => a.DeviceGuid == newAgent.DeviceGuid)
                                         .SingleOrDefault();
                if (oldAgent != null)
                {
                    avEntities.AV_CloudCareAgent.ApplyCurrentValues(newAgent);
                    avEntities.SaveChanges();
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UpdateInstanceAVCC_CloudCareAgent: agent({0})", oldAgent.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateInstanceAVCC_CloudCareAgent: error({0})", ex);
            }
            return success;
        }

        /*
        * AV_Policys
        */
        public static bool AddAV_Policy(AV_Policy policy)
        {
            // Inserts the policy in a per-call context and returns true only after SaveChanges
            // succeeds. Any error, such as a key that already exists, is logged and gives false.
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    avEntities.AV_Policy.AddObject(policy);
                    avEntities.SaveChanges();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("AddAV_Policy: policy({0})", policy.PolicyID);
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddAV_Policy: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Shared-context insert of a policy. As in AddInstanceAV_CloudCareAgent, the debug log
        /// before the try reads policy.PolicyID, so with debug on a null policy throws to the
        /// caller.
        /// </summary>
        public bool AddInstanceAV_Policy(AV_Policy policy)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("AddInstanceAV_Policy: policy({0})", policy.PolicyID);
            }
            bool success = false;
            try
            {
                avEntities.AV_Policy.AddObject(policy);
                avEntities.SaveChanges();
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddInstanceAV_Policy: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Deletes one policy by PolicyID through the shared context. A missing policy is logged as
        /// a warning and returns false; a database error during the lookup or SaveChanges is caught
        /// and also returns false.
        /// </summary>
        public bool DeleteInstanceAV_Policy(int policyID)
        {
            bool success = false;
            AV_Policy policy = null;
            try
            {
                policy = avEntities.AV_Policy
                                            .Where(a => a.PolicyID == policyID)
                                            .SingleOrDefault();
                if (policy != null)
                {
                    avEntities.DeleteObject(policy);
                    avEntities.SaveChanges();
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("DeleteInstanceAV_Policy: agent({0})", policy.PolicyID);
                    }
                }
                else
                {
                    logger.WarnFormat("DeleteInstanceAV_Policy: policy({0}) not found", policyID);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteInstanceAV_Policy: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Per-call lookup of a policy by PolicyID. Null covers not found, duplicate matches and
        /// errors, which only the log tells apart.
        /// </summary>
        public static AV_Policy FindAV_Policy(int policyID)
        {
            AV_Policy policy = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    policy = avEntities.AV_Policy
                                                .Where(a => a.PolicyID == policyID)
                                                .SingleOrDefault();
                    if (policy != null)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("FindAV_Policy: policy({0}) found", policyID);
                        }
                    }
                    else
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("FindAV_Policy: policy({0}) not found", policyID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_Policy: error({0})", ex);
            }
            return policy;
        }

        /// <summary>
        /// Shared-context lookup of a policy. The result stays tracked by this instance, so edits
        /// to it are saved by the next instance SaveChanges.
        /// </summary>
        public AV_Policy FindInstanceAV_Policy(int policyID)
        {
            AV_Policy policy = null;
            try
            {
                policy = avEntities.AV_Policy
                                            .Where(a => a.PolicyID == policyID)
                                            .SingleOrDefault();
                if (policy != null)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindInstanceAV_Policy: policy({0}) found", policyID);
                    }
                }
                else
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindInstanceAV_Policy: policy({0}) not found", policyID);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_Policy: error({0})", ex);
            }
            return policy;
        }


        /// <summary>
        /// Returns only the PolicyID of each policy, not the policy objects, read through the
        /// shared context; empty on an empty table or an error.
        /// </summary>
        public List<int> FindInstanceAV_Policys()
        {
            List<int> policyIDList = new List<int>();
            try
            {
                policyIDList = avEntities.AV_Policy.Select(a => a.PolicyID).ToList();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindInstanceAV_Policys: count({0})", policyIDList.Count);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindInstanceAV_Policys: error({0})", ex);
            }
            return policyIDList;
        }

        /// <summary>
        /// Updates a stored policy from a detached copy. The row is loaded by PolicyID first, so
        /// ApplyCurrentValues has a tracked entity with the same key to copy scalar values onto.
        /// When no such row exists, the method logs an error and returns false without saving.
        /// </summary>
        public static bool UpdateAV_Policy(AV_Policy newPolicy)
        {
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    AV_Policy oldPolicy = avEntities.AV_Policy
                                            .Where(a => a.PolicyID == newPolicy.PolicyID)
                                             .SingleOrDefault();
                    if (oldPolicy != null)
                    {
                        avEntities.AV_Policy.ApplyCurrentValues(newPolicy);
                        avEntities.SaveChanges();
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("UpdateAV_Policy: policy({0})", newPolicy.PolicyID);
                        }
                        success = true;
                    }
                    else
                    {
                        logger.ErrorFormat("UpdateAV_Policy: failed to find original policy({0})", newPolicy.PolicyID);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAV_Policy: error({0})", ex);
            }
            return success;
        }


        /// <summary>
        /// Same update through the shared context. A policy already tracked there from an earlier
        /// find is the object returned by the query, so it receives newPolicy's values in place.
        /// </summary>
        public bool UpdateInstanceAV_Policy(AV_Policy newPolicy)
        {
            bool success = false;
            try
            {
                AV_Policy oldPolicy = avEntities.AV_Policy
                                        .Where(a => a.PolicyID == newPolicy.PolicyID)
                                         .SingleOrDefault();
                if (oldPolicy != null)
                {
                    avEntities.AV_Policy.ApplyCurrentValues(newPolicy);
                    avEntities.SaveChanges();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UpdateInstanceAV_Policy: policy({0})", newPolicy.PolicyID);
                    }
                    success = true;
                }
                else
                {
                    logger.ErrorFormat("UpdateInstanceAV_Policy: failed to find original policy({0})", newPolicy.PolicyID);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateInstanceAV_Policy: error({0})", ex);
            }
            return success;
        }

        /*
        * AV_Actions
        */
        private static readonly object addAVActionLock = new object();
        /// <summary>
        /// Inserts an action whose ActionID is the current maximum plus one. addAVActionLock is
        /// static and also taken by AddInstanceAV_Action, so two inserts in this process can't read
        /// the same maximum; the lock covers threads of this process only. Example: stored ids 4
        /// and 9 give 10.
        /// </summary>
        public static bool AddAV_Action(AV_Action action)
        {
            if (logger.IsDebugEnabled)
            {
                // With debug logging on, this runs before the try, so a null action throws to the
                // caller.
                logger.DebugFormat("AddAV_Action: action({0})", action.ToString());
            }
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    // Serialize access so we get the right identity
                    lock (addAVActionLock)
                    {
                        // DefaultIfEmpty(0) makes Max return 0 instead of failing on an empty
                        // table, so the first action gets id 1.
                        int maxID = avEntities.AV_Action.Select(x => x.ActionID).DefaultIfEmpty(0).Max();
                        action.ActionID = maxID + 1;
                        avEntities.AV_Action.AddObject(action);
                        // SaveChanges runs inside the lock, so the new id is stored before another
                        // thread can read the maximum.
                        avEntities.SaveChanges();
                    }

                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddAV_Action: error({0})", ex);
            }
            return success;
        }
        /// <summary>
        /// Shared-context form of AddAV_Action, using the same lock and the same max-plus-one id.
        /// If SaveChanges fails, the action stays in the shared context in the Added state with the
        /// id it was given.
        /// </summary>
        public bool AddInstanceAV_Action(AV_Action action)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("AddInstanceAV_Action: action({0})", action.ToString());
            }
            bool success = false;
            try
            {
                lock (addAVActionLock)
                {
                    int maxID = avEntities.AV_Action.Select(x => x.ActionID).DefaultIfEmpty(0).Max();
                    action.ActionID = maxID + 1;
                    avEntities.AV_Action.AddObject(action);
                    avEntities.SaveChanges();
                }
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddInstanceAV_Action: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Deletes one action by ActionID in a per-call context. Not found gives a warning and
        /// false; more than one match throws inside the lookup and also gives false.
        /// </summary>
        public static bool DeleteAV_Action(int actionID)
        {
            bool success = false;
            AV_Action action = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    action = avEntities.AV_Action
                                       .Where(a => a.ActionID == actionID)
                                       .SingleOrDefault();
                    if (action != null)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAV_Action: action({0})", action.ToString());
                        }
                        avEntities.DeleteObject(action);
                        avEntities.SaveChanges();
                        success = true;
                    }
                    else
                    {
                        logger.WarnFormat("DeleteAV_Action:  action({0}) not found", actionID);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAV_Action: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Deletes every action with the given DeviceID and commits them in one SaveChanges call,
        /// which Entity Framework runs as a single transaction, so either all are removed or none.
        /// It also returns true when no action matches.
        /// </summary>
        public static bool DeleteAV_ActionsByDeviceID(int deviceID)
        {
            bool success = false;

            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    // ToList loads the matches before the loop, so marking rows deleted does not
                    // change the sequence being enumerated.
                    foreach (AV_Action action in avEntities.AV_Action
                                       .Where(a => a.DeviceID == deviceID).ToList())
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAV_ActionByDeviceID: action({0})", action.ToString());
                        }
                        avEntities.DeleteObject(action);
                    }
                    avEntities.SaveChanges();
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAV_Action: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Shared-context version of DeleteAV_ActionsByDeviceID, with the same single commit and
        /// true on zero matches.
        /// </summary>
        public bool DeleteInstanceAV_ActionsByDeviceID(int deviceID)
        {
            bool success = false;

            try
            {
                foreach (AV_Action action in avEntities.AV_Action
                                   .Where(a => a.DeviceID == deviceID).ToList())
                {
                    avEntities.DeleteObject(action);
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("DeleteInstanceAV_Actions: action({0})", action.ToString());
                    }
                }
                avEntities.SaveChanges();
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteInstanceAV_Actions: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Returns all actions for a device from a per-call context. An empty list means either
        /// none exist or the query failed.
        /// </summary>
        public static List<AV_Action> FindAV_Actions(int deviceID)
        {
            List<AV_Action> actions = new List<AV_Action>();
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    actions = avEntities.AV_Action
                                                .Where(a => a.DeviceID == deviceID).ToList();
                    if ((actions != null) && (logger.IsDebugEnabled))
                    {
                        logger.DebugFormat("FindAV_Actions: count({0})", actions.Count);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_Actions: error({0})", ex);
            }
            return actions;
        }

        /// <summary>
        /// Shared-context version of FindAV_Actions; its log messages reuse the static method's
        /// name.
        /// </summary>
        public List<AV_Action> FindInstanceAV_Actions(int deviceID)
        {
            List<AV_Action> actions = new List<AV_Action>();
            try
            {
                actions = avEntities.AV_Action
                                    .Where(a => a.DeviceID == deviceID).ToList();
                if ((actions != null) && (logger.IsDebugEnabled))
                {
                    logger.DebugFormat("FindAV_Actions: count({0})", actions.Count);
                }

            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_Actions: error({0})", ex);
            }
            return actions;
        }
        /// <summary>
        /// Re-reads an action by the ActionID of the one passed in and returns the stored copy, or
        /// null when none matches. The parameter itself is overwritten, so if the query throws
        /// before the assignment, the method returns the object it was given rather than null.
        /// </summary>
        public static AV_Action FindAV_Action(AV_Action action)
        {
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    action = avEntities.AV_Action
                                       .Where(a => a.ActionID == action.ActionID)
                                       .SingleOrDefault();
                    if ((action != null) && (logger.IsDebugEnabled))
                    {
                        logger.DebugFormat("FindAV_Action: action({0})", action.ToString());
                    }

                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAV_Action: error({0})", ex);
            }
            return action;
        }

        /// <summary>
        /// Saves an action's values over the stored row, with one rule for Status: unless the
        /// incoming status is ActionStatus.InProgress, a higher stored status wins. Example: stored
        /// 4 and incoming 2, where 2 is not the InProgress value, sets action.Status to 4 before
        /// saving; an incoming InProgress always overwrites. The caller's object is changed, and
        /// nothing is returned.
        /// </summary>
        public static void UpdateAV_Action(AV_Action action)
        {
            AV_Action tmpAction;
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("UpdateAV_Action: action({0})", action.ToString());
            }
            try
            {
                if (action != null)
                {
                    using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                    {
                        // The lookup loads the stored row into the context. It supplies the stored
                        // Status for the comparison and gives ApplyCurrentValues its tracked
                        // target.
                        tmpAction = avEntities.AV_Action
                                               .Where(a => a.ActionID == action.ActionID)
                                               .SingleOrDefault();
                        if (action.Status != (int)Antivirus.ActionStatus.InProgress)
                        {
                            if ((tmpAction.Status > action.Status))
                            {
                                action.Status = tmpAction.Status;
                            }

                        }
                        avEntities.AV_Action.ApplyCurrentValues(action);
                        avEntities.SaveChanges();

                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAV_Action: error({0})", ex);
            }

        }

        /*
         * AVCC_alert_event_types
         */
        public bool SaveInstanceAVCC_alert_event_types(AVCC_alert_event_types alertType)
        {
            // Upserts an alert event type keyed on event_type_id and DeviceGuid: it adds alertType
            // when no row matches, otherwise it updates the stored row. Although an Instance
            // method, it opens its own per-call context rather than the shared one. FirstOrDefault
            // is used, so if duplicates exist only the first row found is updated.
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    AVCC_alert_event_types tmpAlertType =
                        avEntities.AVCC_alert_event_types.Where(at => at.event_type_id == alertType.event_type_id
                                                                        && at.DeviceGuid == alertType.DeviceGuid).FirstOrDefault();
                    if (tmpAlertType == null)
                    {
                        // The new row is inserted as given, with all of alertType's fields.
                        avEntities.AVCC_alert_event_types.AddObject(alertType);
                    }
                    else
                    {
                        // Only these three fields change on an existing row; every other field of
                        // alertType is ignored.
                        tmpAlertType.suppression_duration = alertType.suppression_duration;
                        tmpAlertType.time_window = alertType.time_window;
                        tmpAlertType.details = alertType.details;
                    }
                    avEntities.SaveChanges();
                }
                // Runs after the using block closes, so it is reached only when SaveChanges
                // succeeded.
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("AddInstanceAVCC_alert_event_types: alertType({0})", alertType.ToString());
                }
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddInstanceAVCC_alert_event_types: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Returns every alert event type for one device from a per-call context; empty when there
        /// are none or the query fails.
        /// </summary>
        public static List<AVCC_alert_event_types> FindAVCC_alert_event_typesByDevice(Guid deviceGuid)
        {
            List<AVCC_alert_event_types> alertTypes = new List<AVCC_alert_event_types>();
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    alertTypes = avEntities.AVCC_alert_event_types.Where(d => d.DeviceGuid == deviceGuid).ToList();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_alert_event_typesByDevice: alerttypes({0})", alertTypes.Count());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_alert_event_typesByDevice: error({0})", ex);
            }
            return alertTypes;
        }

        /// <summary>
        /// Removes all alert event types of a device. SaveChanges runs once per row, so each delete
        /// commits on its own: if a later one fails, earlier ones stay deleted and the method
        /// returns false. It returns true when there is nothing to delete.
        /// </summary>
        public static bool DeleteAVCC_alert_event_types(Guid deviceGuid)
        {
            bool success = false;
            List<AVCC_alert_event_types> alertTypes = new List<AVCC_alert_event_types>();
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    foreach (AVCC_alert_event_types alertType in avEntities.AVCC_alert_event_types.Where(d => d.DeviceGuid == deviceGuid).ToList())
                    {
                        avEntities.DeleteObject(alertType);
                        avEntities.SaveChanges();
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAVCC_alert_event_types: alertType({0})", alertType.ToString());
                        }
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAVCC_alert_event_types: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Shared-context version of DeleteAVCC_alert_event_types, with the same per-row commits.
        /// </summary>
        public bool DeleteInstanceAVCC_alert_event_types(Guid deviceGuid)
        {
            bool success = false;
            List<AVCC_alert_event_types> alertTypes = new List<AVCC_alert_event_types>();
            try
            {
                foreach (AVCC_alert_event_types alertType in avEntities.AVCC_alert_event_types.Where(d => d.DeviceGuid == deviceGuid).ToList())
                {
                    avEntities.DeleteObject(alertType);
                    avEntities.SaveChanges();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("DeleteInstanceAVCC_alert_event_types: alertType({0})", alertType.ToString());
                    }
                }
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteInstanceAVCC_alert_event_types: error({0})", ex);
            }
            return success;
        }

        /*
        * AVCC_devices
        */
        public static bool AddAVCC_devices(AVCC_devices device)
        {
            // AddAVCC_devices inserts a device in a per-call context and returns true after
            // SaveChanges. Unlike actions and NICs, no key is computed here; the device is saved
            // with the values it carries.
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    avEntities.AVCC_devices.AddObject(device);
                    avEntities.SaveChanges();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("AddAVCC_devices: device({0})", device.ToString());
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddAVCC_devices: error({0})", ex);
            }
            return success;
        }
        /// <summary>
        /// Shared-context insert of a device. Logging happens only after the save, and a failure
        /// leaves the device in the shared context in the Added state.
        /// </summary>
        public bool AddInstanceAVCC_devices(AVCC_devices device)
        {
            bool success = false;
            try
            {
                avEntities.AVCC_devices.AddObject(device);
                avEntities.SaveChanges();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("AddInstanceAVCC_devices: device({0})", device.ToString());
                }
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("AddInstanceAVCC_devices: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Looks up a device by device_id in a per-call context; null for no match, several matches
        /// or an error.
        /// </summary>
        public static AVCC_devices FindAVCC_device(int deviceID)
        {
            AVCC_devices device = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    device = avEntities.AVCC_devices
                                                .Where(d => d.device_id == deviceID)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_device: device({0})", device != null ? device.ToString() : "no device found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_device: error({0})", ex);
            }
            return device;
        }

        /// <summary>
        /// Shared-context device lookup. The result stays tracked, so edits to it are saved by the
        /// next instance SaveChanges.
        /// </summary>
        public AVCC_devices FindInstanceAVCC_device(int deviceID)
        {
            AVCC_devices device = null;
            try
            {
                device = avEntities.AVCC_devices
                                            .Where(d => d.device_id == deviceID)
                                            .SingleOrDefault();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindInstanceAVCC_device: device({0})", device != null ? device.ToString() : "not found");
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindInstanceAVCC_device: error({0})", ex);
            }
            return device;
        }


        /// <summary>
        /// Deletes a device by device_id in a per-call context. Unlike the NIC and action deletes,
        /// a missing device returns false without any log entry.
        /// </summary>
        public static bool DeleteAVCC_devices(int deviceID)
        {
            bool success = false;
            AVCC_devices device = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    device = avEntities.AVCC_devices
                                                .Where(d => d.device_id == deviceID)
                                                .SingleOrDefault();
                    if (device != null)
                    {
                        avEntities.DeleteObject(device);
                        avEntities.SaveChanges();
                        success = true;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAVCC_devices: device({0})", device.ToString());
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAVCC_devices: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Shared-context version of DeleteAVCC_devices; it is also silent when nothing matches.
        /// </summary>
        public bool DeleteInstanceAVCC_devices(int deviceID)
        {
            bool success = false;
            AVCC_devices device = null;
            try
            {
                device = avEntities.AVCC_devices
                                            .Where(d => d.device_id == deviceID)
                                            .SingleOrDefault();
                if (device != null)
                {
                    avEntities.DeleteObject(device);
                    avEntities.SaveChanges();
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("DeleteInstanceAVCC_devices: device({0})", device.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteInstanceAVCC_devices: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Copies a detached device's scalar values onto the stored row. The query loads the row
        /// with the same device_id, so ApplyCurrentValues has a tracked entity to update; when no
        /// row matches, ApplyCurrentValues throws and the catch logs it. Nothing is returned either
        /// way.
        /// </summary>
        public static void UpdateAVCC_devices(AVCC_devices device)
        {
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    AVCC_devices tmpDevice = avEntities.AVCC_devices
                                            .Where(d => d.device_id == device.device_id)
                                            .SingleOrDefault();
                    if (device != null)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("UpdateAVCC_devices: device({0})", device.ToString());
                        }
                        avEntities.AVCC_devices.ApplyCurrentValues(device);
                        avEntities.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAVCC_devices: error({0})", ex);
            }

        }

        /// <summary>
        /// Shared-context version of UpdateAVCC_devices. A device already tracked from an earlier
        /// instance lookup is updated in place. It logs under the static method's name.
        /// </summary>
        public void UpdateInstanceAVCC_devices(AVCC_devices device)
        {
            try
            {
                AVCC_devices tmpDevice = avEntities.AVCC_devices
                                        .Where(d => d.device_id == device.device_id)
                                        .SingleOrDefault();
                if (device != null)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UpdateAVCC_devices: device({0})", device.ToString());
                    }
                    avEntities.AVCC_devices.ApplyCurrentValues(device);
                    avEntities.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAVCC_devices: error({0})", ex);
            }

        }

        /*
      * AVCC_device_services
      */


        public static AVCC_device_services FindAVCC_device_services(Guid deviceGuid)
        {
            // FindAVCC_device_services returns the single device-services row for a DeviceGuid
            // from a per-call context, or null when there is none, several, or an error.
            AVCC_device_services deviceServices = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    deviceServices = avEntities.AVCC_device_services
                                                .Where(d => d.DeviceGuid == deviceGuid)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_device_service: device({0})",
                            deviceServices != null ? deviceServices.ToString() : " no device found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_device_service: error({0})", ex);
            }
            return deviceServices;
        }

        /// <summary>
        /// Shared-context version of FindAVCC_device_services; the returned row stays tracked by
        /// the instance context.
        /// </summary>
        public AVCC_device_services FindInstanceAVCC_device_services(Guid deviceGuid)
        {
            AVCC_device_services deviceServices = null;
            try
            {
                deviceServices = avEntities.AVCC_device_services
                                                .Where(d => d.DeviceGuid == deviceGuid)
                                                .SingleOrDefault();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("FindInstanceAVCC_device_services: device({0})",
                        deviceServices != null ? deviceServices.ToString() : " no device found");
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindInstanceAVCC_device_services: error({0})", ex);
            }
            return deviceServices;
        }

        /*
       * AVCC_nics;
       */
        private static readonly object addAVCCNicsLock = new object();
        /// <summary>
        /// Inserts a NIC whose id is the current maximum plus one and returns that id. The static
        /// lock is shared only by threads of this process. Example: stored ids 1 to 5 give 6, and
        /// an empty table gives 1 through DefaultIfEmpty(0). It returns -1 when anything fails.
        /// </summary>
        public static int AddAVCC_nics(AVCC_nics nic)
        {
            int nicID = -1;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    // Serialize access so we get the right identity
                    lock (addAVCCNicsLock)
                    {
                        int maxID = avEntities.AVCC_nics.Select(x => x.id).DefaultIfEmpty(0).Max();
                        nic.id = maxID + 1;
                        avEntities.AVCC_nics.AddObject(nic);
                        avEntities.SaveChanges();
                    }
                    // An exception skips this line, so nicID stays -1 unless SaveChanges
                    // succeeded.
                    nicID = nic.id;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("CreateAVCC_nics: error({0})", ex);
            }
            // This debug log sits after the catch and runs on success and failure alike.
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("CreateAVCC_nics: device({0})", nic.ToString());
            }
            return nicID;
        }

        /// <summary>
        /// Looks up one NIC by id in a per-call context; null for no match, several matches or an
        /// error.
        /// </summary>
        public static AVCC_nics FindAVCC_nic(int nicID)
        {
            AVCC_nics nic = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    nic = avEntities.AVCC_nics
                                                .Where(d => d.id == nicID)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_nic: nic({0})", nic != null ? nic.ToString() : "no nic found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_nic: error({0})", ex);
            }
            return nic;
        }
        /// <summary>
        /// Returns every NIC belonging to a device_id from a per-call context; empty when there are
        /// none or on error.
        /// </summary>
        public static List<AVCC_nics> FindAVCC_nics(int deviceID)
        {
            List<AVCC_nics> nics = new List<AVCC_nics>();
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    nics = avEntities.AVCC_nics
                                                .Where(d => d.device_id == deviceID)
                                                .ToList();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_nics: device({0}) count({1})",deviceID, nics != null ? nics.Count : -1);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_nics: error({0})", ex);
            }
            return nics;
        }

        /// <summary>
        /// Deletes one NIC by id. A missing NIC is logged as a warning and gives false.
        /// </summary>
        public static bool DeleteAVCC_nic(int nicID)
        {
            bool success = false;
            AVCC_nics nic = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    nic = avEntities.AVCC_nics
                                                .Where(d => d.id == nicID)
                                                .SingleOrDefault();
                    if (nic != null)
                    {
                        avEntities.DeleteObject(nic);
                        avEntities.SaveChanges();
                        success = true;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAVCC_nics: nic({0})", nic.ToString());
                        }
                    }
                    else
                    {
                        logger.WarnFormat("DeleteAVCC_nics: nic({0}) not found", nicID);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAVCC_nics: error({0})", ex);
            }
            return success;
        }
        /// <summary>
        /// Deletes the NIC matching both device_id and mac. The mac comparison is translated into
        /// SQL and runs in the database, so its case rules follow the column's collation. More than
        /// one match throws in SingleOrDefault and returns false.
        /// </summary>
        public static bool DeleteAVCC_nicByMac(int deviceID, string mac)
        {
            bool success = false;
            AVCC_nics nic = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    nic = avEntities.AVCC_nics
                                                .Where(d => (d.device_id == deviceID) && (d.mac == mac))
                                                .SingleOrDefault();
                    if (nic != null)
                    {
                        avEntities.DeleteObject(nic);
                        avEntities.SaveChanges();
                        success = true;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAVCC_nics: nic({0})", nic.ToString());
                        }
                    }
                    else
                    {
                        logger.WarnFormat("DeleteAVCC_nics: nic({0}) not found", mac);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAVCC_nics: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Deletes all NICs of a device and commits them in one SaveChanges, so either all are
        /// removed or none. It returns true when the device has no NICs.
        /// </summary>
        public static bool DeleteAVCC_nics(int deviceID)
        {
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    foreach (AVCC_nics nic in avEntities.AVCC_nics.Where(d => d.device_id == deviceID))
                    {
                        avEntities.DeleteObject(nic);
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("DeleteAVCC_nics: nic({0})", nic.ToString());
                        }
                    }
                    avEntities.SaveChanges();
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteAVCC_nics: error({0})", ex);
            }
            return success;
        }

        /// <summary>
        /// Shared-context version of DeleteAVCC_nics. ToList loads the matches before the loop
        /// marks them deleted, and one SaveChanges commits them all.
        /// </summary>
        public bool DeleteInstanceAVCC_nics(int deviceID)
        {
            bool success = false;
            try
            {
                foreach (AVCC_nics nic in avEntities.AVCC_nics.Where(d => d.device_id == deviceID).ToList())
                {
                    avEntities.DeleteObject(nic);
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("DeleteInstanceAVCC_nics: nic({0})", nic.ToString());
                    }
                }
                avEntities.SaveChanges();
                success = true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DeleteInstanceAVCC_nics: error({0})", ex);
            }
            return success;
		}
		
		/// <summary>
		/// Copies a detached NIC's scalar values onto the stored row and returns true after saving.
		/// tmpNic is never read, but the query leaves the stored row tracked, which
		/// ApplyCurrentValues needs. When no row has nic.id, ApplyCurrentValues throws and the
		/// method returns false.
		/// </summary>
		public static bool UpdateAVCC_nic(AVCC_nics nic)
        {
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    AVCC_nics tmpNic = avEntities.AVCC_nics
                                            .Where(d => d.id == nic.id)
                                            .SingleOrDefault();
                    avEntities.AVCC_nics.ApplyCurrentValues(nic);
                    avEntities.SaveChanges();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UpdateAVCC_nic: nic({0})", nic.ToString());
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateAVCC_nic: error({0})", ex);
            }
            return success;
        }


        /*
      * AVCC_service_configurations
      */
        public static AVCC_service_configurations FindAVCC_service_configurations(int serviceID, string key)
        {
            // This overload returns the one configuration row matching both service_id and key, or
            // null when there is none, several, or an error.
            AVCC_service_configurations serviceConfiguration = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    serviceConfiguration = avEntities.AVCC_service_configurations
                                                .Where(d => d.service_id == serviceID && d.key == key)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_service_configurations: service_configuration({0})",
                            serviceConfiguration != null ?
                            serviceConfiguration.ToString() : "no service_configuration found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_service_configurations: error({0})", ex);
            }
            return serviceConfiguration;
        }

        /// <summary>
        /// Returns all configuration rows for one service_id; empty when there are none or on
        /// error.
        /// </summary>
        public static List<AVCC_service_configurations> FindAVCC_service_configurations(int serviceID)
        {
            List<AVCC_service_configurations> serviceConfigurations = new List<AVCC_service_configurations>();
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    serviceConfigurations = avEntities.AVCC_service_configurations
                                                .Where(d => d.service_id == serviceID).ToList();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_service_configurations: service({0}) count({1})",
                            serviceID, serviceConfigurations != null ? serviceConfigurations.Count : -1);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_service_configurations: error({0})", ex);
            }
            return serviceConfigurations;
        }

        /// <summary>
        /// Sets value on the configuration row with the given key, searching across every
        /// service_id. Single throws when no row or more than one row has that key, so both cases
        /// return false after an error log written under the Find method's name.
        /// </summary>
        public static bool UpdateAVCC_service_configurations(string key, string value)
        {
            bool success = false;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    AVCC_service_configurations tmpServiceConfiguration =
                        avEntities.AVCC_service_configurations.Where(d => d.key == key).Single();
                    tmpServiceConfiguration.value = value;
                    avEntities.SaveChanges();
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UpdateAVCC_service_configurations: service({0})",
                                            tmpServiceConfiguration != null ? tmpServiceConfiguration.ToString() : "not found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_service_configurations: error({0})", ex);
            }
            return success;
        }
        /// <summary>
        /// Shared-context version that uses FirstOrDefault instead. A missing key returns false
        /// without an error. When several services share the key, only the first row returned is
        /// changed, and the query imposes no order.
        /// </summary>
        public bool UpdateInstanceAVCC_service_configurations(string key, string value)
        {
            bool success = false;
            try
            {
                AVCC_service_configurations tmpServiceConfiguration =
                    avEntities.AVCC_service_configurations.Where(d => d.key == key).FirstOrDefault();
                if (tmpServiceConfiguration != null)
                {
                    tmpServiceConfiguration.value = value;
                    avEntities.SaveChanges();
                    success = true;
                }
                    
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("UpdateInstanceAVCC_service_configurations: service({0})",
                                        tmpServiceConfiguration != null ? tmpServiceConfiguration.ToString() : "not found");
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("UpdateInstanceAVCC_service_configurations: error({0})", ex);
            }
            return success;
        }


        /*
       * AVCC_time_servers
       */
        public static AVCC_time_servers FindAVCC_time_servers(int id)
        {
            // FindAVCC_time_servers returns the time server with the given id from a per-call
            // context, or null when there is none, several, or an error.
            AVCC_time_servers timeServer = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    timeServer = avEntities.AVCC_time_servers
                                                .Where(d => d.id == id)
                                                .SingleOrDefault();
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("FindAVCC_time_servers: timeServer({0})",
                            timeServer != null ? timeServer.ToString() : "no time server found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_time_servers: error({0})", ex);
            }
            return timeServer;
        }
        /// <summary>
        /// Looks up a time zone by exact name in a per-call context, returning null when there is
        /// none, several, or an error; the debug line is written only when a zone is found.
        /// </summary>
        public static AVCC_time_zones FindAVCC_time_zones(string name)
        {
            AVCC_time_zones timeZone = null;
            try
            {
                using (AvEntities avEntities = EntityContextManager.GetObjectContext<AvEntities>(AV_ENTITY_MODEL))
                {
                    timeZone = avEntities.AVCC_time_zones
                                                .Where(d => d.name == name)
                                                .SingleOrDefault();
                    if ((timeZone != null) && (logger.IsDebugEnabled))
                    {
                        logger.DebugFormat("FindAVCC_time_zones: timeServer({0})",
                            timeZone != null ? timeZone.ToString() : " not time zone found");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("FindAVCC_time_zones: error({0})", ex);
            }
            return timeZone;
        }
    }
}
