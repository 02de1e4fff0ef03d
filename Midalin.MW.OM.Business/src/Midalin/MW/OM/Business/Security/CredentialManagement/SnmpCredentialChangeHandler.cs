using System;

namespace Midalin.MW.OM.Business.Security.CredentialManagement
{
    /// <summary>
    /// Change credential handler
    /// </summary>
    /// <param name="sender">The object firing the event (typically the credential being updated)</param>
    /// <param name="args">Arguments of the event (typically EventArgs when credential is updated)</param>
    public delegate void SnmpCredentialChangeEventHandler(object sender, EventArgs args);
}
