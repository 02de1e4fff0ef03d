/*
 * Defines a fast command that asks for a diagnostics collection action tied to a request detail.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [DataContract]
    [Serializable]
    public class DiagsCollectionCommand : FastCommand
    {
        [DataMember]
        public Guid RequestDetailGuid { get; set; }

        [DataMember]
        public DiagsCollectionAction Action { get; set; }

        [DataMember]
        public Version DiagPackageVersion { get; set; }

        [DataMember]
        public Int32 DiagPackagePrimaryFileID { get; set; }

        /// <summary>
        /// The first two parameters are both Guids and are easy to swap. HasResult is forced to
        /// true, and DiagPackageVersion stays null and DiagPackagePrimaryFileID stays 0 until they
        /// are set.
        /// </summary>
        public DiagsCollectionCommand(Guid requestDetailId, Guid omGuid, DiagsCollectionAction action)
            : base(omGuid, true)
        {
            Action = action;
            RequestDetailGuid = requestDetailId;
        }
    }
}
