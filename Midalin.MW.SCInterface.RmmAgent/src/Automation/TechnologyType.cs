/*
 * Script technology kinds numbered from 1; Batch is what Script constructors set.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    [Serializable]
    public enum TechnologyType
    {
        Batch = 1,
        Executable,
        MSI,
        Powershell,
        VBScript
    }
}
