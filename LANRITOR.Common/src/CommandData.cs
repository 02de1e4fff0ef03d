/*
 * A serializable command payload with no members of its own, and an attribute carrying one boolean
 * flag set by its constructor and exposed read-write through Value.
 */
using System;

namespace LANRITOR.Common
{
    [Serializable]
    public class CommandData
    {
        public CommandData()
        {

        }
        
    }

    public class RegisterCommandsAttribute : System.Attribute
    {
        private bool value;

        public bool Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public RegisterCommandsAttribute(bool value)
	    {
            this.value = value;
	    }
    }
}
