/*
 * Declares a WCF contract to read, add, update and delete redirect locations, where reads and
 * deletes locate an entry by its string key.
 */
using System.ServiceModel;

namespace LANRITOR.AutoUpdate.Configuration
{
    /// <summary>
    /// Interface for Redirect Service
    /// </summary>
    [ServiceContract()]
    public interface IRedirectService
    {
        [OperationContract]
        RedirectLocation GetRedirectLocation(string key);

        [OperationContract]
        void AddRedirectLocation(RedirectLocation location);

        [OperationContract]
        void UpdateRedirectLocation(RedirectLocation location);

        [OperationContract]
        void DeleteRedirectLocation(string key);
    }
}
