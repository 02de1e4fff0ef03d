// Stand-in for WSE 3.0 policies (Microsoft.Web.Services3.Design), see WebServicesClientProtocol.cs:
// a policy is its list of assertions; the one here sends the client's user name token.
using System.Collections.ObjectModel;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Design
{
    public class Policy
    {
        private readonly Collection<PolicyAssertion> assertions = new Collection<PolicyAssertion>();

        public Policy()
        {
        }

        public Policy(params PolicyAssertion[] assertions)
        {
            foreach (PolicyAssertion assertion in assertions)
            {
                this.assertions.Add(assertion);
            }
        }

        public Collection<PolicyAssertion> Assertions
        {
            get { return assertions; }
        }
    }

    public abstract class PolicyAssertion
    {
        internal abstract void SecureClientRequest(Security.Security security, SecurityToken clientToken);
    }

    /// <summary>
    /// The client's UsernameToken travels in the request's security header (the transport, e.g.
    /// https, protects the message).
    /// </summary>
    public class UsernameOverTransportAssertion : PolicyAssertion
    {
        internal override void SecureClientRequest(Security.Security security, SecurityToken clientToken)
        {
            UsernameToken token = clientToken as UsernameToken;
            if (token == null)
            {
                throw new System.InvalidOperationException("UsernameOverTransportAssertion: the client credential must be a UsernameToken.");
            }
            security.Tokens.Add(token);
        }
    }
}
