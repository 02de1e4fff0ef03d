/*
 * Name and value preference tied to a user ID, as returned by GetUserPreference.
 * SaveUserPreference takes only the name and value strings, so the user ID is not passed in by
 * callers.
 */
using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a saved user preference.
    /// </summary>
    public class UserPreference
    {

        private int m_userID;
        public int UserID
        {
            get
            {
                return m_userID;
            }
            set
            {
                m_userID = value;
            }
        }

        private String m_name;
        public String Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        private String m_value;
        public String Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// Sets all three fields directly, bypassing the property setters.
        /// </summary>
        public UserPreference(int userID, String name, String value)
        {
            m_userID = userID;
            m_name = name;
            m_value = value;
        }

        /// <summary>
        /// Leaves UserID at 0 and Name and Value null until they are set through the properties.
        /// </summary>
        public UserPreference() { }
    }
}
