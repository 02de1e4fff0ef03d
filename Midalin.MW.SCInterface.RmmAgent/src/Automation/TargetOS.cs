/*
 * Operating systems a script may target; All is zero, the default.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    [Serializable]
    public enum TargetOS
    {
        All,
        Windows,
        Macintosh,
        Linux
    }
}
