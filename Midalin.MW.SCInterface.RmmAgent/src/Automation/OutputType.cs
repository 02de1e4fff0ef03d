/*
 * Script output kinds numbered from 1, so zero names no kind.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    [Serializable]
    public enum OutputType
    {
        Integer = 1,
        String,
        XML,
    }
}
