using System;

namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// Represents a relationship between a parameter and another parameter on which it is dependent.
    /// </summary>
    public sealed class InputDependency
    {
        
        private String inputKey;
        private String dependentInputKey;

        /// <summary>The parameter this parameter is dependent upon.</summary>
        public String InputKey { get { return inputKey; } }

        /// <summary>The parameter that is dependent upon another parameter for its available values.</summary>
        public String DependentInputKey { get { return dependentInputKey; } }
        
        /// <summary>
        /// Constructs a new InputDependency class.
        /// </summary>
        /// <param name="inputKey">The parameter this parameter is dependent upon.</param>
        /// <param name="dependentInputKey">The parameter that is dependent upon another parameter for its available values.</param>
        public InputDependency(String inputKey, String dependentInputKey)
        {
            this.inputKey = inputKey;
            this.dependentInputKey = dependentInputKey;
        }

    }
}
