namespace MWInstallManager.WebReference.SCCommunication
{
    /// <summary>
    /// The installer's reference to the central server's ScWebServices, in its WSE form: 030's
    /// client of the same operations.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="ScWebServicesSoap", Namespace="http://www.quaveno.com/managedworkplace/servicecenter/3.0/")]
    public class ScWebServicesWse : Midalin.MW.OMInstall.Business.InstallManager.ScWebServicesWse
    {
    }
}
