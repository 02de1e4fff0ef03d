/*
 * Ties ServiceBase to the admin REST client, forwarding the caller's path prefix.
 */
namespace Midalin.Mwus.Client.Services
{
    public class AdminServiceBase : ServiceBase<Interfaces.IAdminRestClient>
    {
        public AdminServiceBase(Interfaces.IAdminRestClient client, string baseUrl = "") : base(client, baseUrl)
        {
        }
    }
}
