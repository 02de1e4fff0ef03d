using System;

namespace LANRITOR.PluginManagement.Facade
{

    /// <summary>
    /// Determines whether a plugin should be registered as a command plugin or not
    /// </summary>
    public class RegisterCommandsAttribute : Attribute
    {
        /// <summary>
        /// Only stored here. Whatever reads this attribute decides what true or false means.
        /// </summary>
        private bool value; 

        /// <summary>
        /// The value of this Attribute
        /// </summary>
        public bool Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Default constructor 
        /// </summary>
        /// <param name="value"></param>
        public RegisterCommandsAttribute(bool value)
        {
            // The value is fixed when the attribute is applied and stays the same unless the
            // setter is called.
            this.value = value;
        }
    }
}
