// Stand-in for the SC's OMCommand.svc (see WcfServices.cs): RunCommand queues a fast command for
// its site and waits for the site's result; GetCommand hands each queued command out once;
// AddCommandResult wakes the waiting caller and is listed in <dataDir>/CommandResults/<site>.txt
// ("command<TAB>type"), its content kept as serialized by the site in <site>/<command>.bin.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using System.Threading;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Common.Automation.AFP;
using LANRITOR.Communication.Commands;

namespace ScStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class OMCommandService : IOMCommandServiceV6
    {
        static readonly TimeSpan DefaultResponseTimeOut = TimeSpan.FromSeconds(60);

        readonly Dictionary<Guid, Queue<FastCommand>> queues = new Dictionary<Guid, Queue<FastCommand>>();
        readonly Dictionary<Guid, FastCommandResult> results = new Dictionary<Guid, FastCommandResult>();

        public FastCommandResult RunCommand(FastCommand command)
        {
            return RunCommand(command, DefaultResponseTimeOut);
        }

        public FastCommandResult RunCommand(FastCommand command, TimeSpan responseTimeOut)
        {
            lock (this)
            {
                Queue<FastCommand> queue;
                if (!queues.TryGetValue(command.OMGuid, out queue))
                    queues[command.OMGuid] = queue = new Queue<FastCommand>();
                queue.Enqueue(command);
                if (!command.HasResult)
                    return null;
                DateTime until = DateTime.UtcNow + responseTimeOut;
                FastCommandResult result;
                while (!results.TryGetValue(command.CommandGuid, out result))
                {
                    TimeSpan left = until - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        throw new FaultException("The site has not answered command " + command.CommandGuid + ".");
                    Monitor.Wait(this, left);
                }
                results.Remove(command.CommandGuid);
                return result;
            }
        }

        public FastCommandResult RunCommandAggressive(FastCommand command, TimeSpan? connectTimeout, TimeSpan? responseTimeOut)
        {
            return RunCommand(command, responseTimeOut ?? DefaultResponseTimeOut);
        }

        public FastCommand GetCommand(Guid omGuid)
        {
            lock (this)
            {
                Queue<FastCommand> queue;
                return queues.TryGetValue(omGuid, out queue) && queue.Count > 0 ? queue.Dequeue() : null;
            }
        }

        public IAsyncResult BeginGetCommandAsync(Guid omGuid, AsyncCallback callback, object state)
        {
            Func<Guid, FastCommand> get = GetCommand;
            return get.BeginInvoke(omGuid, callback, state);
        }

        public FastCommand EndGetCommandAsync(IAsyncResult ar)
        {
            return ((Func<Guid, FastCommand>)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
        }

        public void AddCommandResult(FastCommandResult result)
        {
            string kept = Path.Combine(StandInState.SiteDir("CommandResults"), result.OMGuid.ToString());
            Directory.CreateDirectory(kept);
            // kept whole, then listed
            StandInState.KeepWhole(Path.Combine(kept, result.CommandGuid + ".bin"), new LANRITOR.Communication.Core.BinarySerializer().Serialize(result));
            File.AppendAllText(Path.Combine(StandInState.SiteDir("CommandResults"), result.OMGuid + ".txt"),
                result.CommandGuid + "\t" + result.GetType().FullName + Environment.NewLine);
            lock (this)
            {
                results[result.CommandGuid] = result;
                Monitor.PulseAll(this);
            }
        }

        public void AddCommandResultForMono(string commandGuid, string omGuid, bool connectionEstablished, int consentResult, string originatorAddress)
        {
            AddCommandResult(new RasCommandResult
            {
                CommandGuid = new Guid(commandGuid),
                OMGuid = new Guid(omGuid),
                ConnectionEstablished = connectionEstablished,
                ConsentResult = (LANRITOR.RemoteAccess.Common.ConsentResult)consentResult,
                OriginatorAddress = originatorAddress
            });
        }

        public byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands) { throw new NotSupportedException(); }
        public byte[] GetOMCommandsCompressed(Guid omGuid, List<OMCommand> previousCommands) { throw new NotSupportedException(); }
        public byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands, int chunkSize, out bool moreOMCommands) { throw new NotSupportedException(); }
        public string GetFSSUrl() { throw new NotSupportedException(); }
        public AfpAccessToken GetFSSDownloadAccessToken(Guid omGuid) { throw new NotSupportedException(); }
        public void UpdateSitePublicKey(Guid omGuid, byte[] publicKey) { throw new NotSupportedException(); }
    }
}
