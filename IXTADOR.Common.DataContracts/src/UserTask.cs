/*
 * Holds a task with a name and description, which can point to a parent task both by nullable id
 * and by a ParentTask reference.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class UserTask
    {
        public UserTask()
        {
        }

        [DataMember]
        public int UserTaskId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// ParentTaskId and ParentTask are set separately, and nothing here keeps them consistent.
        /// </summary>
        [DataMember]
        public int? ParentTaskId { get; set; }

        [DataMember]
        public UserTask ParentTask { get; set; }
    }
}
