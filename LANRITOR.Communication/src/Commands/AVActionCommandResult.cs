/*
 * Holds the outcome of an AV action as a FastCommandResult, adding ActionResult as its one
 * data-contract member.
 */
namespace LANRITOR.Communication.Commands
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    [Obsolete("This class is obsolete in MW 12.1 but it is used for backward compatibility with older OMs.")]
    public class AVActionCommandResult : FastCommandResult
    {
       [DataMember]
        public AVActionResult ActionResult { get; set; }
    }

}
