/*
 * Lets an install step add a schema, monitors and policies and save a configuration group, and
 * exposes a PreviousVersion value.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Data.DataAccess;

namespace LANRITOR.Sdk.Data.Context
{
  public interface IInstallContext
  {
    void InstallSchema(Schema newSchema);
    void InstallMonitors(List<Monitor> monitors);
    void InstallPolicies(List<Policy> policies);
    void SaveConfigurationParameters(string groupKey, Dictionary<string, object> parameterGroups);
    Version PreviousVersion { get; }
  }
}
