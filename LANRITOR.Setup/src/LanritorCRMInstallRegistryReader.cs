/*
 * Reads install settings from one registry key and caches each one in a field on first use. Each
 * getter checks its field, asks LanritorRegistryHelper.ReadRegistryValue for the named value under
 * installRootKey, and, when nothing comes back, fills in a fallback and logs through SetupLog.
 * IsUnitTest changes only the log level: Info while testing, otherwise Fatal (Warn for the login
 * ID), and the fallback values are the same in both cases. Set IsUnitTest before the first read of
 * a property, because a cached value is not read or logged again.
 */
namespace LANRITOR.Setup
{
  using System;
  using System.IO;

  public class LanritorCRMInstallRegistryReader
  {
    private readonly string AspNetAccount_Key = "AspNetAccount";
    private readonly string ConnectionString_Key = "ConnectionString";
    private readonly string MWDBExists_Key = "MWDBExists";
    private readonly string SqlServerLoginID_Key = "SqlServerLoginID";
    private readonly string DataServer_Key = "DataServer";
    private readonly string Path_key = "Path";

    /// <summary>
    /// Registry path passed with every value name, fixed by the constructor.
    /// </summary>
    private string installRootKey;
    private string aspNetAccount;
    private string connectionString;
    /// <summary>
    /// Nullable so that "not read yet" (null) differs from a cached false; the string fields use
    /// null or empty for that instead.
    /// </summary>
    private bool? mwDbExists;
    private string dataServer;
    private string path;
    private string sqlServerLoginID;

    public LanritorCRMInstallRegistryReader()
    {
      installRootKey = @"SOFTWARE\Level Platforms\Managed Workplace\CRM Service Center\Install";
      // With the default false, a missing entry is logged as Fatal, but the getter still returns
      // its fallback rather than stopping.
      this.IsUnitTest = false;
    }

    public bool IsUnitTest { get; set; }

    public string AspNetAccount
    {
      get
      {
        // The fallback is non-empty, so after the first read, whether found or defaulted, later
        // calls return the cached value without touching the registry.
        if (string.IsNullOrEmpty(aspNetAccount))
        {
          aspNetAccount = LanritorRegistryHelper.ReadRegistryValue(installRootKey, AspNetAccount_Key);
          if (string.IsNullOrEmpty(aspNetAccount))
          {
            if (this.IsUnitTest)
            {
              aspNetAccount = "NETWORK SERVICE";
              SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", AspNetAccount_Key, aspNetAccount));
            }
            else
            {
              aspNetAccount = "NETWORK SERVICE";
              SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", AspNetAccount_Key, installRootKey));
            }
          }
        }

        return aspNetAccount;
      }
    }

    public string ConnectionString
    {
      get
      {
        if (string.IsNullOrEmpty(connectionString))
        {
          connectionString = LanritorRegistryHelper.ReadRegistryValue(installRootKey, ConnectionString_Key);
          if (string.IsNullOrEmpty(connectionString))
          {
            if (this.IsUnitTest)
            {
              connectionString = @"Integrated Security=SSPI;Data Source=.\LPIMWOMExpress";
              SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", ConnectionString_Key, connectionString));
            }
            else
            {
              connectionString = @"Integrated Security=SSPI;Data Source=.\LPIMWOMExpress";
              SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", ConnectionString_Key, installRootKey));
            }
          }
        }

        return connectionString;
      }

      // Assigning null or empty clears the cache, so the next get reads the registry again.
      set
      {
        connectionString = value;
      }
    }

    public bool MWDbExists
    {
      get
      {
        if (!mwDbExists.HasValue)
        {
          string retValue = LanritorRegistryHelper.ReadRegistryValue(installRootKey, MWDBExists_Key);

          // A missing or empty entry caches false.
          if (string.IsNullOrEmpty(retValue))
          {
            if (this.IsUnitTest)
            {
              mwDbExists = false;
              SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", MWDBExists_Key, mwDbExists));
            }
            else
            {
              mwDbExists = false;
              SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", MWDBExists_Key, installRootKey));
            }
          }
          else
          {
            // Only a case-insensitive "true" gives true: "True" gives true, while "1" or "yes"
            // silently give false with no log.
            if (retValue.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
              mwDbExists = true;
            }
            else
            {
              mwDbExists = false;
            }
          }
        }

        return mwDbExists.Value;
      }
    }

    public string DataServer
    {
      get
      {
        if (string.IsNullOrEmpty(dataServer))
        {
          dataServer = LanritorRegistryHelper.ReadRegistryValue(installRootKey, DataServer_Key);
          // No fallback here, so a missing entry is returned as null or empty and stays uncached:
          // each later get reads the registry and logs again.
          if (string.IsNullOrEmpty(dataServer))
          {
            if (this.IsUnitTest)
            {
              SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", DataServer_Key, dataServer));
            }
            else
            {
              SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", DataServer_Key, installRootKey));
            }
          }
        }

        return dataServer;
      }
    }

    public string Path
    {
      get
      {
        if (string.IsNullOrEmpty(path))
        {
          path = LanritorRegistryHelper.ReadRegistryValue(installRootKey, Path_key);
          if (string.IsNullOrEmpty(path))
          {
            // Fallback is two folders above the folder holding this assembly: for
            // C:\A\B\C\setup.dll, GetDirectoryName gives C:\A\B\C, the first GetParent gives
            // C:\A\B, and the second gives C:\A.
            System.Reflection.Assembly currentExecutingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            path = Directory.GetParent(System.IO.Path.GetDirectoryName(currentExecutingAssembly.Location)).FullName;
            path = Directory.GetParent(path).FullName;
            // The derived path is non-empty, so it is cached and the log below fires once.
            if (this.IsUnitTest)
            {
              SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", Path_key, path));
            }
            else
            {
              SetupLog.Fatal(string.Format("{0} entry does not exist from {1}", Path_key, installRootKey));
            }
          }
        }

        return path;
      }
    }

    public string SqlServerLoginID
    {
      get
      {
        if (string.IsNullOrEmpty(sqlServerLoginID))
        {
          sqlServerLoginID = LanritorRegistryHelper.ReadRegistryValue(installRootKey, SqlServerLoginID_Key);
          // Tests only null, so a value stored as empty is kept without a log. Because the cache
          // check above treats empty as unread, both that value and the "" fallback cause a
          // registry read on every get.
          if (sqlServerLoginID == null)
          {
            if (this.IsUnitTest)
            {
              sqlServerLoginID = "";
              SetupLog.Info(string.Format("Unit Testing: set {0} = {1}", SqlServerLoginID_Key, sqlServerLoginID));
            }
            else
            {
              sqlServerLoginID = "";
              SetupLog.Warn(string.Format("{0} entry does not exist from {1}", SqlServerLoginID_Key, installRootKey));
            }
          }
        }

        return sqlServerLoginID;
      }
    }
  }
}
