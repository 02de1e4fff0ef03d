/*
 * A plain data holder for install behavior: user input, impact, support, reboot handling and
 * network needs; PatchTransfer uses it for both installing and uninstalling.
 */
namespace Midalin.Mwus.Client.DataModel
{
    public class InstallationBehavior
    {
        public bool CanRequestUserInput { get; set; }
        public InstallationImpact Impact { get; set; }
        public bool IsSupported { get; set; }
        public RebootBehavior RebootBehavior { get; set; }
        public bool RequiresNetworkConnectivity { get; set; }
    }
}
