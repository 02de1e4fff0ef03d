// Stand-in for the framework's System.AddIn and System.AddIn.Contract assemblies, which Mono does not
// ship. It holds only what the monitoring pipeline (parts 028, 032, 036, 042-045) uses: the contract
// interface, the contract base class with its lifetime tokens, the contract handle and the four segment
// attributes. Discovery (AddInStore, AddInToken) is not here: the host wires the adapters directly.
using System;
using System.Collections.Generic;

namespace System.AddIn.Contract
{
    /// <summary>
    /// A type that crosses the isolation boundary between host and add-in.
    /// </summary>
    public interface IContract
    {
        /// <summary>Keeps the contract alive until the token is revoked.</summary>
        int AcquireLifetimeToken();

        /// <summary>Releases a token from <see cref="AcquireLifetimeToken"/>.</summary>
        void RevokeLifetimeToken(int token);
    }
}

namespace System.AddIn.Pipeline
{
    using System.AddIn.Contract;

    /// <summary>
    /// Base of the adapters that expose a view as a contract. It is a MarshalByRefObject, so that it can
    /// be called from the other AppDomain, and it lives until its AppDomain unloads (no remoting lease).
    /// </summary>
    public class ContractBase : MarshalByRefObject, IContract
    {
        private readonly List<int> _tokens = new List<int>();
        private int _lastToken;

        public int AcquireLifetimeToken()
        {
            lock (_tokens)
            {
                _tokens.Add(++_lastToken);
                return _lastToken;
            }
        }

        public void RevokeLifetimeToken(int token)
        {
            lock (_tokens)
            {
                if (!_tokens.Remove(token))
                    throw new InvalidOperationException("Unknown lifetime token " + token);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Holds a lifetime token on a contract for as long as the adapter that owns it is in use.
    /// </summary>
    public class ContractHandle : IDisposable
    {
        private readonly IContract _contract;
        private int? _token;

        public ContractHandle(IContract contract)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");
            _contract = contract;
            _token = contract.AcquireLifetimeToken();
        }

        public IContract Contract
        {
            get { return _contract; }
        }

        public void Dispose()
        {
            if (_token.HasValue)
            {
                _contract.RevokeLifetimeToken(_token.Value);
                _token = null;
            }
        }
    }

    /// <summary>Marks the contract that a pipeline is built on.</summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class AddInContractAttribute : Attribute
    {
    }

    /// <summary>Marks the add-in view that add-ins implement.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class AddInBaseAttribute : Attribute
    {
    }

    /// <summary>Marks an add-in side adapter (view to contract).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInAdapterAttribute : Attribute
    {
    }

    /// <summary>Marks a host side adapter (contract to view).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HostAdapterAttribute : Attribute
    {
    }
}
