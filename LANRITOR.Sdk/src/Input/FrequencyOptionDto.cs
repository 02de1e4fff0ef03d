/*
 * Schedule frequency choices, valued 1 (Hourly) to 4 (Monthly); none is 0.
 */
using System;

namespace LANRITOR.Sdk.Input
{
  [Flags]
  public enum FrequencyOptionDto
  {
    Hourly = 1,
    Daily = 2,
    Weekly = 3,
    Monthly = 4
  }
}
