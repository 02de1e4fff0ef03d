/*
 * Serializable command that adds no members to CommandData; only its type sets it apart.
 */
using System;

namespace LANRITOR.Communication.Commands
{
    [Serializable()]
    public class UnPatchManageSiteCommandData : CommandData
    {
        public UnPatchManageSiteCommandData()
            : base()
        {
        }
    }
}
