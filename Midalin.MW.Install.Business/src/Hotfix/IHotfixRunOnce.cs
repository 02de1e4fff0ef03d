/*
 * Declares a run-once hotfix action with a version, a launch call and a settable success flag.
 */
using System;

namespace Midalin.MW.Install.Business.Hotfix
{
    public interface IHotfixRunOnce
    {
        bool Succeeded { get; set; }
        Version RunOnceVersion { get; }
        void LaunchRunOnce();
    }
}
