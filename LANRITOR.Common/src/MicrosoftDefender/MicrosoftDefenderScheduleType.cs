/*
 * Short-backed Defender schedule types, Hourly 1 through Weekly 3; zero matches none.
 */
namespace LANRITOR.Common.MicrosoftDefender
{
    public enum MicrosoftDefenderScheduleType : short
    {
        Hourly = 1,
        Daily,
        Weekly
    }
}
