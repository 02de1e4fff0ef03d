/*
 * Logging sink taking a level, a message and optionally an exception.
 */
using System;

namespace LANRITOR.Sdk.Diagnostics
{
  public interface ILogger
  {
    void Log(LogLevel level, string message);
    void Log(LogLevel level, string message, Exception ex);
  }
}
