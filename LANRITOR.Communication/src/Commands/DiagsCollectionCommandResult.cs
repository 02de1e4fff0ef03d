/*
 * Defines the result of a diagnostics collection command, exposing one DiagsCollectionResult
 * value.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [DataContract]
    [Serializable]
    public class DiagsCollectionCommandResult : FastCommandResult
    {
        private DiagsCollectionResult result;

        /// <summary>
        /// Serialized through the property, which reads and writes the private field.
        /// </summary>
        [DataMember]
        public DiagsCollectionResult Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
