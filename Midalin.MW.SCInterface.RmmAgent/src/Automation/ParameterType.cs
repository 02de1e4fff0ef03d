/*
 * Parameter kinds numbered 1 to 5, so zero names no kind.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    [Serializable]
    public enum ParameterType
    {
        Integer = 1,
        String,
        File,
        Flag,
        Secure
    }
}
