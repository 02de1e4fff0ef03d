using System;
using TimeZoneConverter;

namespace LANRITOR.Common
{
    /// <summary>
    /// A time zone named by its Windows ID ("Eastern Standard Time"), as schedules store it, or by an
    /// IANA ID. Biases are in minutes as in Windows' TIME_ZONE_INFORMATION: UTC = local time + bias.
    /// </summary>
    [Serializable]
    public class TimeZoneInformation : ITimeZoneInfo
    {
        private readonly TimeZoneInfo zone;

        public TimeZoneInformation(string timeZoneId)
        {
            zone = TZConvert.GetTimeZoneInfo(timeZoneId);
            Name = timeZoneId;
        }

        public string Name { get; private set; }
        public string DisplayName { get { return zone.DisplayName; } }
        public string StandardName { get { return zone.StandardName; } }
        public string DaylightName { get { return zone.DaylightName; } }
        public int Bias { get { return -(int)zone.BaseUtcOffset.TotalMinutes; } }
        public int StandardBias { get { return 0; } }
        public int DaylightBias { get { return zone.SupportsDaylightSavingTime ? -60 : 0; } }

        public DateTime FromUniversalTime(DateTime utc)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Unspecified), zone);
        }

        public DateTime ToUniversalTime(DateTime local)
        {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), zone);
        }

        public static DateTime FromUniversalTime(string timeZoneId, DateTime utc)
        {
            return new TimeZoneInformation(timeZoneId).FromUniversalTime(utc);
        }

        public static DateTime ToUniversalTime(string timeZoneId, DateTime local)
        {
            return new TimeZoneInformation(timeZoneId).ToUniversalTime(local);
        }
    }
}
