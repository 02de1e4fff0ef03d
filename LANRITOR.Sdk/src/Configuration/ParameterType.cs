/*
 * Legacy parameter kinds; SecureString becomes a string field marked secure.
 */
using System;

namespace LANRITOR.Sdk.Configuration
{
  [Obsolete("Use LANRITOR.Sdk.Input.UserParameterDefinition")]
  public enum ParameterType
  {
    String,
    SecureString,
    Boolean
  }
}
