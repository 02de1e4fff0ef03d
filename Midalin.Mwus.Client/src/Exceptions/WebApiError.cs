/*
 * Web API error codes. All are negative and grouped by tens per area, such as tenant codes from
 * -10 and target group codes from -40. Unknown is -1.
 */
namespace Midalin.Mwus.Client.Exceptions
{
    public enum WebApiError
    {
        Unknown = -1,
        ServiceUnavailable = -2,
        UnauthorizedAccess = -3,

        TenantNotFound = -10,
        TenantAlreadyExist = -11,

        UndefinedServiceConfigParam = -20,

        DeviceNotFound = -30,

        TargetGroupNotFound = -40,
        TargetGroupAlreadyExist = -41,

        UndefinedTenantConfigParam = -50,

        DssSyncProcessCurrentlyRunning = -60,
        
        MissingMetadata = -70, 
        MetadataNotReady = -71,
    }
}
