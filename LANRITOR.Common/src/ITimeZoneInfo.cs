/*
 * Describes a time zone by its names and bias values and converts times between UTC and its local
 * time in both directions.
 */
using System;

namespace LANRITOR.Common
{
    public interface ITimeZoneInfo
    {
    string Name { get; }
    string DisplayName { get; }
    string StandardName { get; }
    string DaylightName { get; }
    int Bias { get; }
    int StandardBias { get; }
    int DaylightBias { get; }
    DateTime FromUniversalTime(DateTime utc);
    DateTime ToUniversalTime(DateTime local);
    }
}
