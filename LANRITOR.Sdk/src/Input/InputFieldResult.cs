/*
 * Result types for user-entered field values: each subclass of InputFieldResult wraps one value
 * and renders it as a string through ValueAsString, and InputFieldResultGroup maps string keys to
 * these results.
 */
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// Callers can read any result polymorphically through ValueAsString without knowing its
    /// concrete type.
    /// </summary>
    public abstract class InputFieldResult
    {
        /// <summary>
        /// Returns the value of this set of input field results as a string.
        /// </summary>
        /// <returns></returns>
        public abstract string ValueAsString();
    }

    public class StringResult : InputFieldResult
    {
        internal string _value;

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Returns the stored string unchanged, so an unset result yields null; the timer,
        /// cascading choice, choice string and scheduler results behave the same way.
        /// </summary>
        public override string ValueAsString()
        {
            return Value;
        }
    }

    public class TimerResult : InputFieldResult
    {
        internal string _value;

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public override string ValueAsString()
        {
            return Value;
        }
    }

    public class BoolResult : InputFieldResult
    {
        internal bool _value;

        public bool Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public override string ValueAsString()
        {
            // Booleans render as digits rather than "True"/"False": true gives "1" and false gives
            // "0".
            return Value ? "1" : "0";
        }
    }


    public class ChoiceResult : InputFieldResult
    {
        internal List<int> _selections;

        /// <summary>
        /// The setter replaces the whole list; ValueAsString reads whatever list is current at call
        /// time.
        /// </summary>
        public List<int> Selections
        {
            get
            {
                return this._selections;
            }
            set
            {
                this._selections = value;
            }
        }

        public override string ValueAsString()
        {
            // Joins the selected ints with commas and no spaces: [2, 5, 7] gives "2,5,7", an empty
            // list gives "", and a null Selections makes string.Join throw ArgumentNullException.
            return string.Join(",", Selections);
        }
    }

    public class CascadingChoiceResult : InputFieldResult
    {
        internal string _value;

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public override string ValueAsString()
        {
            return Value;
        }
    }

    public class ChoiceStringResult : InputFieldResult
    {
        internal string _value;

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public override string ValueAsString()
        {
            return Value;
        }
    }


    public class SchedulerResult : InputFieldResult
    {
        internal string _value;

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        public override string ValueAsString()
        {
            return Value;
        }
    }

    public class InputFieldResultGroup
    {
        /// <summary>
        /// Holds the caller's dictionary itself, not a copy, so later changes to it show through
        /// UserParameters.
        /// </summary>
        private readonly Dictionary<string, InputFieldResult> _userParameters;
        public Dictionary<string, InputFieldResult> UserParameters
        {
            get
            {
                return this._userParameters;
            }

        }

        public InputFieldResultGroup(Dictionary<string, InputFieldResult> parameters)
        {
            // There is no null check, so a null dictionary is stored and returned as null.
            this._userParameters = parameters;
        }

    }
}
