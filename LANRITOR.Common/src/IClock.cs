/*
 * Supplies the current date and time through one read-only property.
 */
using System;

namespace LANRITOR.Common
{
    public interface IClock
    {
        DateTime CurrentDateTime { get; }
    }
}
