namespace LANRITOR.OM.Desktop
{
    using System;

    // Where ConfigurationManager reads and writes the install's settings; RegistryConfigurationRepository
    // is the one implementation.
    internal interface IConfigurationRepostory
    {
        Uri GetScUrl();
        Uri GetScMessagingUrl();
        Guid GetCustomerGuid();
        Uri GetDeviceUrl();
        Boolean IsOML();
        String GetOMInstalldir();
        String GetMWConfigKey(String sectionName, String keyName);
        int GetCheckWithSc();
        Guid GetDeviceGuid();
        int GetProfileId();
        Guid GetProfileSyncGuid();
        void SetCheckWithSc(int value);
        void SetProfileId(int value);
        void SetProfileSyncGuid(String guidString);
    }
}
