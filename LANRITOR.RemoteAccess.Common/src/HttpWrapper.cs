/*
 * Carries a session's bytes over two long-lived HTTP requests, both opened on first use: a chunked
 * POST for outgoing data and a GET for incoming data. Each message is a frame made of a 4-byte
 * little-endian length and then the payload. A timer starts with the upload stream, sends a
 * header-only keep-alive marker when nothing has been written for 90 seconds, and counts down an
 * optional idle budget that data traffic resets. Every failure path, and Close, ends in
 * CloseAndThrowSessionClosedException. It tears both requests down, settles the termination reason
 * once (the server's reason first), and throws SessionClosedException.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Reflection;
using System.Threading;
using LANRITOR.Common;
using log4net;

namespace LANRITOR.RemoteAccess.Common
{
    /// <summary>
    /// One instance serves one session, and it sends the same three query values on every request
    /// it makes.
    /// </summary>
    public class HttpWrapper : IHttpRasServiceWrapper
    {
        /// <summary>
        /// Starting size of the receive buffer, not a limit on frame size. Receive swaps in a
        /// larger array when a frame's length exceeds it.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 65536;
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // Instance fields
        private Guid sessionGuid;
        /// <summary>
        /// Handler paths are appended with no separator, so this value must end with the path
        /// separator.
        /// </summary>
        private string baseUri;
        private Guid omGuid;
        private string agent;

        /// <summary>
        /// Created together with uploadRequestStream by GetRequestStream and released by Cleanup
        /// under sendLock.
        /// </summary>
        private HttpWebRequest uploadWebRequest;
        /// <summary>
        /// The download request, response and stream are created together by GetResponseStream and
        /// released by Cleanup under receiveLock.
        /// </summary>
        private HttpWebRequest downloadWebRequest;
        private HttpWebResponse downloadWebResponse;

        /// <summary>
        /// While the session is open, a null value here means the next write opens a new POST.
        /// </summary>
        private Stream uploadRequestStream;
        private Stream downloadResponseStream;

        /* Data */
        /// <summary>
        /// The timeout of the entire http session = .Net http request timeout.
        /// </summary>
        private TimeSpan sessionTimeout = TimeSpan.FromDays(7);

        /// <summary>
        /// The timeout between individual packets = .Net http read / write timeout.
        /// </summary>
        private TimeSpan readWriteIdleTimeout = TimeSpan.FromSeconds(120);

        /// <summary>
        /// The idle timeout. Based upon the amount of idle time without any
        /// read or write and given that client proxies must be sent a kee-alive
        /// every 100 seconds, we can calculate the aggregate timeout here.
        /// </summary>
        public TimeSpan? SessionIdleTimeout { get; set; }

        /// <summary>
        /// Set by the first CloseAndThrowSessionClosedException call and never cleared, so a closed
        /// wrapper cannot be reused. closingTerminationReason is assigned in the same locked block.
        /// </summary>
        private bool isClosed;
        private TerminationReason? closingTerminationReason;

        /// <summary>
        /// Held while one whole frame is read, so a header and its payload are never split between
        /// two readers. Cleanup takes it before releasing the download objects.
        /// </summary>
        private object receiveLock = new object();
        /// <summary>
        /// Reused across Receive calls, which is why Receive copies each payload out before
        /// returning.
        /// </summary>
        private byte[] receivedBuffer;
        private byte[] headerBuffer;

        /// <summary>
        /// Held around each frame's writes so that a keep-alive from the timer thread cannot land
        /// between a header and its payload.
        /// </summary>
        private object sendLock = new object();
        /// <summary>
        /// Created when the upload stream opens: its first tick comes after 90 seconds, then it
        /// ticks every 10 seconds. Cleanup disposes it only while it holds sendLock.
        /// </summary>
        private Timer keepAliveTimer;

        /// <summary>
        /// UTC time of the last successful write, keep-alives included; it stays at MinValue until
        /// the first send. KeepAlive writes a marker only when this is more than 90 seconds old.
        /// </summary>
        private DateTime timeOfLastSentByte;
        private DateTime timeOfLastByteMinusKeepAlives;

        /// <summary>
        /// Number of timer ticks allowed without data traffic, derived from SessionIdleTimeout when
        /// the upload stream opens. Null disables the idle close.
        /// </summary>
        private int? maxKeepAlivesBeforesessionIdleTimeout;
        /// <summary>
        /// Decremented by each KeepAlive tick and reset to the maximum by every data Send and
        /// Receive. When it reaches zero, the next tick closes the session with SessionIdleTimeout.
        /// </summary>
        private int? remainingKeepAlivesBeforesessionIdleTimeout;

        /// <summary>
        /// Loaded once here; a fresh proxy is built from it for each request.
        /// </summary>
        private ProxyConfiguration proxyConfig;

        /// <summary>
        /// Only stores settings and loads the proxy configuration. No request goes out until the
        /// first Send or Receive.
        /// </summary>
        public HttpWrapper(Guid sessionGuid, string baseUri, Guid omGuid, string agent)
        {
            this.sessionGuid = sessionGuid;
            this.baseUri = baseUri;
            this.omGuid = omGuid;
            this.agent = agent;

            this.proxyConfig = new ProxyConfiguration();
            this.proxyConfig.LoadSettings();

            this.receivedBuffer = new byte[MAX_BUFFER_SIZE];
            this.headerBuffer = new byte[4];

            this.timeOfLastSentByte = DateTime.MinValue;
            this.timeOfLastByteMinusKeepAlives = DateTime.MinValue;
        }

        /// <summary>
        /// Returns the upload stream. On the first call it opens the POST and starts the keep-alive
        /// timer; after close it throws SessionClosedException instead.
        /// </summary>
        private Stream GetRequestStream()
        {
            // The unlocked check is repeated under the lock that the close helper holds, so a
            // close already under way finishes before this decides.
            if (isClosed)
            {
                lock (this)
                {
                    if (isClosed)
                        CloseAndThrowSessionClosedException(TerminationReason.UnknownOrNoError);
                }
            }

            if (uploadRequestStream == null)
            {
                // The session, OM and agent values go into the query string of every request, data
                // and error alike.
                uploadWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseUri + string.Format("RemoteControl/RasUpload.ashx?SessionGuid={0}&OMGuid={1}&Agent={2}",
                    sessionGuid, omGuid, agent));
                uploadWebRequest.Method = "POST";
                uploadWebRequest.ProtocolVersion = HttpVersion.Version11;
                // Seven days is 604,800,000 milliseconds, which still fits in an int.
                uploadWebRequest.Timeout = (int)sessionTimeout.TotalMilliseconds;
                uploadWebRequest.ReadWriteTimeout = (int)readWriteIdleTimeout.TotalMilliseconds;  //originally 30000.
                // With chunked sending and buffering turned off, each Write goes out on the open
                // request instead of waiting for the body to finish. This is what lets one POST
                // carry the whole session.
                uploadWebRequest.SendChunked = true;
                uploadWebRequest.AllowWriteStreamBuffering = false;
                uploadWebRequest.ContentType = "application/octet-stream";
                uploadWebRequest.KeepAlive = true;
                uploadWebRequest.Proxy = proxyConfig.BuildDefaultWebProxy();

                logger.Info("Getting request stream");
                // Blocks until the connection for the request body is open.
                uploadRequestStream = uploadWebRequest.GetRequestStream();
                logger.Info("Request stream returned");

                // Start the keep alive thread when the first request is sent.
                this.keepAliveTimer = new System.Threading.Timer(
                    KeepAlive,
                    null,
                    TimeSpan.FromSeconds(90),
                    TimeSpan.FromSeconds(10));

                // The idle budget is fixed here, on the first upload, so SessionIdleTimeout must
                // be set before the first Send. The cast applies to TotalSeconds before the
                // division: 30 minutes gives 1800 / 10 = 180 ticks, about 30 minutes without
                // traffic, and anything under 10 seconds gives 0.
                if (SessionIdleTimeout.HasValue)
                    this.maxKeepAlivesBeforesessionIdleTimeout = (int)SessionIdleTimeout.Value.TotalSeconds / 10;
                
                // Without SessionIdleTimeout both counters stay null, and KeepAlive never closes
                // the session for idleness.
                this.remainingKeepAlivesBeforesessionIdleTimeout = this.maxKeepAlivesBeforesessionIdleTimeout;
                logger.Info("RemainingKeepAlivesBeforesessionIdleTimeout: " + this.remainingKeepAlivesBeforesessionIdleTimeout);
            }

            return uploadRequestStream;
        }

        /// <summary>
        /// Returns the download stream, opening the GET on first use. GetResponse blocks until the
        /// server sends headers, and later reads block until more data is streamed.
        /// </summary>
        private Stream GetResponseStream()
        {
            if (isClosed)
            {
                lock (this)
                {
                    if (isClosed)
                        CloseAndThrowSessionClosedException(TerminationReason.UnknownOrNoError);
                }
            }

            if (downloadResponseStream == null)
            {
                downloadWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseUri + string.Format("RemoteControl/RasDownload.ashx?SessionGuid={0}&OMGuid={1}&Agent={2}",
                    sessionGuid, omGuid, agent));
                downloadWebRequest.Method = "GET";
                downloadWebRequest.ProtocolVersion = HttpVersion.Version11;
                downloadWebRequest.Timeout = (int)sessionTimeout.TotalMilliseconds;
                downloadWebRequest.ReadWriteTimeout = (int)readWriteIdleTimeout.TotalMilliseconds; //originally 30000.
                downloadWebRequest.KeepAlive = true;
                downloadWebRequest.Proxy = proxyConfig.BuildDefaultWebProxy();

                logger.Info("Getting response");
                downloadWebResponse = (HttpWebResponse)downloadWebRequest.GetResponse();
                logger.Info("Getting response stream");
                downloadResponseStream = downloadWebResponse.GetResponseStream();
                logger.Info("Response stream returned");
            }

            return downloadResponseStream;
        }

        /// <summary>
        /// Reads one data frame, skipping any keep-alive frames before it, and returns a
        /// one-element array holding exactly the payload. For header bytes 05 00 00 00 it reads
        /// five payload bytes. The end of the stream at any point closes the session.
        /// </summary>
        public byte[][] Receive()
        {
            try
            {
                int rec = 0;

                lock (receiveLock)
                {
                    bool skipByteArray = false;
                    int header;
                    do
                    {
                        header = 0;

                        int readByte;
                        for (int headerIndex = 0; headerIndex < 4; ++headerIndex)
                        {
                            // ReadByte returns -1 when the stream ends, here partway through a
                            // header.
                            readByte = GetResponseStream().ReadByte();
                            if (readByte == -1)
                                this.CloseAndThrowSessionClosedException(TerminationReason.BridgeClientEndOfSocketReached);

                            headerBuffer[headerIndex] = (byte)readByte;
                        }

                        // The value the send side writes as its keep-alive marker. It has no
                        // payload, so the loop goes straight on to the next header.
                        header = GetInt32FromBytes(headerBuffer);
                        if (header == 2000000000) //Keepalive id, do nothing
                        {
                            skipByteArray = true;
                            logger.Info("Received Keepalive");
                        }
                        else
                            skipByteArray = false;
                    } while (skipByteArray);

                    // The buffer only grows. A 100,000-byte frame replaces the 65,536-byte buffer,
                    // and later smaller frames reuse the larger one.
                    if (header > receivedBuffer.Length)
                        receivedBuffer = new byte[header];

                    while (rec < header)
                    {
                        // Read can return fewer bytes than asked, hence the loop. The buffer is at
                        // least header bytes long, so the Min always picks header - rec. A count
                        // of 0 means the stream ended before the frame was complete.
                        int count = GetResponseStream().Read(receivedBuffer, rec, Math.Min(header - rec, receivedBuffer.Length - rec));
                        rec += count;
                        if (count == 0)
                        {
                            this.CloseAndThrowSessionClosedException(TerminationReason.BridgeClientEndOfSocketReached);
                        }
                    }
                }

                // Reached only for a zero or negative length, since any positive length either
                // fills the frame or throws. Such a frame is treated as the end of the stream.
                if (rec == 0)
                {
                    this.CloseAndThrowSessionClosedException(TerminationReason.BridgeClientEndOfSocketReached);
                }

                // Refresh the amount of keep-alives the client is allowed before
                // the server aborts the session and sends notification to the client.
                this.remainingKeepAlivesBeforesessionIdleTimeout = this.maxKeepAlivesBeforesessionIdleTimeout;

                byte[] returnData;
                // The copy leaves the caller's data untouched when the next Receive overwrites
                // receivedBuffer.
                returnData = new byte[rec];
                Array.Copy(receivedBuffer, 0, returnData, 0, rec);
                return new byte[][] { returnData };
            }
            catch (WebException exc)
            {
                // Transport status becomes the local reason: a cancelled request, as Abort in
                // Cleanup produces, gives SessionTimeout; a timeout gives StreamTimeout; anything
                // else gives StreamError. A reason reported by the server still takes precedence
                // inside the close helper.
                logger.Info("Error on Receive from SC: " + exc.Status.ToString());
                // Web transport exceptions are comming here because closing the channels causes the hanging from WCF to be aborted.
                if (exc.Status == WebExceptionStatus.RequestCanceled)
                    this.CloseAndThrowSessionClosedException(TerminationReason.SessionTimeout, exc);
                else if (exc.Status == WebExceptionStatus.Timeout)
                    this.CloseAndThrowSessionClosedException(TerminationReason.StreamTimeout, exc);
                else
                    this.CloseAndThrowSessionClosedException(TerminationReason.StreamError, exc);
                throw;
            }
            catch (SessionClosedException exc)
            {
                // Exceptions thrown by the close helper inside the try already carry their reason,
                // so they are only logged and passed on.
                logger.Info("Error on Receive from SC: End of stream seems to be reached: " + exc.TerminationReason.ToString());
                throw;
            }
            catch (System.Exception exc)
            {
                // A null local reason becomes BridgeClientHttpError unless the server reports one.
                logger.Info("Error on Receive from SC: " + exc.ToString());
                this.CloseAndThrowSessionClosedException(null, exc);
                throw;
            }
        }

        /// <summary>
        /// Sends a message to the SC
        /// </summary>
        /// <param name="bytes">The data to be sent</param>
        public void Send(byte[] bytes)
        {
            // An empty array goes out as a zero-length header with no payload.
            Send(bytes, false);
        }

        /// <summary>
        /// Send the bytes to the service center.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="ignoreBytesAndSendKeepAlive"></param>
        private void Send(byte[] bytes, bool ignoreBytesAndSendKeepAlive)
        {
            try
            {
                if (ignoreBytesAndSendKeepAlive)
                {
                    logger.InfoFormat("Sending keep alive");
                    int value = 2000000000; //Keepalive id
                    // Four little-endian bytes with no payload after them.
                    byte[] tosend = GetBytesFromInt32(value);

                    lock (sendLock)
                    {
                        GetRequestStream().Write(tosend, 0, tosend.Length);
                    }
                }
                else
                {
                    // In data mode a null array throws here before anything is written, and the
                    // general handler then closes the session.
                    byte[] header = GetBytesFromInt32(bytes.Length);
                    
                    lock (sendLock)
                    {
                        // Both writes sit inside one lock so a keep-alive cannot slip between the
                        // header and the payload. Each GetRequestStream call returns the same open
                        // stream.
                        GetRequestStream().Write(header, 0, header.Length);
                        if (bytes.Length > 0)
                        {
                            GetRequestStream().Write(bytes, 0, bytes.Length);
                        }
                    }

                    // Refresh the amount of keep-alives so the client cannot stop sending
                    // messages through this client proxy.
                    this.remainingKeepAlivesBeforesessionIdleTimeout = this.maxKeepAlivesBeforesessionIdleTimeout;
                }

                // Keep-alive writes update this too, so an idle session sends one marker about
                // every 90 to 100 seconds rather than one every tick.
                this.timeOfLastSentByte = DateTime.UtcNow;
            }
            catch (WebException exc)
            {
                // Same status-to-reason mapping as in Receive.
                logger.Info("Error send to SC: " + exc.Status.ToString());
                // Web transport exceptions are comming here because closing the channels causes the hanging from WCF to be aborted.
                if (exc.Status == WebExceptionStatus.RequestCanceled)
                    this.CloseAndThrowSessionClosedException(TerminationReason.SessionTimeout, exc);
                else if (exc.Status == WebExceptionStatus.Timeout)
                    this.CloseAndThrowSessionClosedException(TerminationReason.StreamTimeout, exc);
                else
                    this.CloseAndThrowSessionClosedException(TerminationReason.StreamError, exc);
                throw;
            }
            catch (System.Exception exc)
            {
                // Send has no separate SessionClosedException handler. One thrown by
                // GetRequestStream after close lands here, and the close helper throws again with
                // the reason stored at the first close.
                logger.Info("Error on Send to SC: "+exc.ToString());
                this.CloseAndThrowSessionClosedException(null, exc);
                throw;
            }
        }

        /// <summary>
        /// Always ends by throwing SessionClosedException, even on the first call, so callers must
        /// catch it.
        /// </summary>
        public void Close()
        {
            this.CloseAndThrowSessionClosedException(null);
        }

        /// <summary>
        /// Sends 'empty' header and data bits every 10 seconds to prevent time-out of client proxies.
        /// </summary>
        /// <param name="state"></param>
        private void KeepAlive(object state)
        {
            // Null means no idle budget: the tick only decides whether to send a marker.
            if (this.remainingKeepAlivesBeforesessionIdleTimeout == null ||
                this.remainingKeepAlivesBeforesessionIdleTimeout > 0)
            {
                if (this.remainingKeepAlivesBeforesessionIdleTimeout != null)
                    this.remainingKeepAlivesBeforesessionIdleTimeout--;

                // Sends only if nothing, keep-alives included, was written in the last 90 seconds.
                // The first tick runs 90 seconds after the stream opens.
                if (this.timeOfLastSentByte < DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(90)))
                {
                    logger.Info("Sending keepAlive packet");
                    try
                    {
                        this.Send(null, true);
                    }
                    catch (System.Exception exc)
                    {
                        // Failures are only logged. An exception escaping a timer callback would
                        // end the process, and the failed Send has already closed the session.
                        logger.Info("Keep alive send failed: " + exc.ToString());
                    }
                }
            }
            else
            {
                logger.Info("KeepAlives stopped because remainingKeepAlivesBeforesessionIdleTimeout = " + this.remainingKeepAlivesBeforesessionIdleTimeout);
                try
                {
                    // The close helper always throws, so the catch below is the expected path.
                    this.CloseAndThrowSessionClosedException(TerminationReason.SessionIdleTimeout);
                }
                catch (System.Exception exc)
                {
                    logger.Info("Keep alive thread exiting for good: "+exc.ToString());
                    
                    //This is a forced error we send ourselves
                }
            }
        }

        /// <summary>
        /// Every call runs Cleanup again, so a side skipped because its lock was busy gets another
        /// try, and then throws. The first call sets the reason: a server reason other than
        /// UnknownOrNoError wins, otherwise the local reason, otherwise BridgeClientHttpError.
        /// Later calls reuse that reason. Example: a read timeout while the server reports
        /// UnknownOrNoError ends as StreamTimeout.
        /// </summary>
        private void CloseAndThrowSessionClosedException(TerminationReason? localTerminationReason, System.Exception closingExcpetion = null)
        {
            lock (this)
            {
                // Runs first, so the data requests are aborted before the error request goes out.
                this.Cleanup();

                if (isClosed)
                {
                    throw new SessionClosedException(
                        this.closingTerminationReason.Value,
                        closingExcpetion == null ? null : closingExcpetion.Message);
                }

                isClosed = true;

                // This synchronous HTTP call runs while lock(this) is held, so threads entering
                // GetRequestStream or GetResponseStream after close wait for it.
                TerminationReason serverTerminationReason = GetTerminationReasonFromServer();
                if (serverTerminationReason == TerminationReason.UnknownOrNoError)
                {
                    if (localTerminationReason != null)
                        serverTerminationReason = localTerminationReason.Value;
                    else
                        serverTerminationReason = TerminationReason.BridgeClientHttpError;
                }
                this.closingTerminationReason = serverTerminationReason;

                throw new SessionClosedException(
                    this.closingTerminationReason.Value,
                    closingExcpetion == null ? null : closingExcpetion.Message);
            }
        }

        /// <summary>
        /// Releases the upload side under sendLock and the download side under receiveLock, trying
        /// each lock for only 10 ms. If another thread holds one longer, for example while blocked
        /// in a write or read, that side is left for a later call. Each release step has its own
        /// catch, so one failure does not stop the rest.
        /// </summary>
        private void Cleanup()
        {
            if (Monitor.TryEnter(sendLock, 10))
            {
                if (keepAliveTimer != null)
                {
                    keepAliveTimer.Dispose();
                    keepAliveTimer = null;
                }

                try
                {
                    if (uploadRequestStream != null)
                    {
                        try
                        {
                            logger.Info("Closing 'uploadRequestStream'");
                            // The stream is closed before the request is aborted, and each field
                            // is set to null once its object is released.
                            uploadRequestStream.Close();
                            uploadRequestStream.Dispose();
                            uploadRequestStream = null;
                        }
                        catch (System.Exception exc)
                        {
                            logger.Info(exc.ToString());
                        }
                    }

                    if (uploadWebRequest != null)
                    {
                        try
                        {
                            logger.Info("Closing 'uploadWebRequest'");
                            uploadWebRequest.Abort();
                            uploadWebRequest = null;
                        }
                        catch (System.Exception exc)
                        {
                            logger.Info(exc.ToString());
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(sendLock);
                }
            }

            if (Monitor.TryEnter(receiveLock, 10))
            {
                try
                {
                    if (downloadResponseStream != null)
                    {
                        try
                        {
                            logger.Info("Closing 'downloadResponseStream'");
                            downloadResponseStream.Close();
                            downloadResponseStream.Dispose();
                            downloadResponseStream = null;
                        }
                        catch (System.Exception exc)
                        {
                            logger.Info(exc.ToString());
                        }
                    }

                    if (downloadWebResponse != null)
                    {
                        try
                        {
                            logger.Info("Closing 'downloadWebResponse'");
                            downloadWebResponse.Close();
                            downloadWebResponse = null;
                        }
                        catch (System.Exception exc)
                        {
                            logger.Info(exc.ToString());
                        }
                    }

                    if (downloadWebRequest != null)
                    {
                        try
                        {
                            logger.Info("Closing 'downloadWebRequest'");
                            downloadWebRequest.Abort();
                            downloadWebRequest = null;
                        }
                        catch (System.Exception exc)
                        {
                            logger.Info(exc.ToString());
                        }
                    }
                }
                finally
                { 
                    Monitor.Exit(receiveLock);
                }
            }
        }

        /// <summary>
        /// Sends a one-off GET with GetError=true and reads one little-endian Int32 from the body
        /// as the reason code. Any failure is only logged; the code then stays 0 and is returned
        /// cast to TerminationReason.
        /// </summary>
        private TerminationReason GetTerminationReasonFromServer()
        {
            int? errCode = 0;

            try
            {
                HttpWebRequest errWebRequest = (HttpWebRequest)HttpWebRequest.Create(baseUri + 
                    string.Format("RemoteControl/RasDownload.ashx?SessionGuid={0}&OMGuid={1}&Agent={2}&GetError=true",
                    sessionGuid, omGuid, agent));
                errWebRequest.Proxy = proxyConfig.BuildDefaultWebProxy();

                HttpWebResponse errWebResponse = (HttpWebResponse)errWebRequest.GetResponse();
                using (Stream stream = errWebResponse.GetResponseStream())
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        errCode = reader.ReadInt32();
                    }
                }
                errWebResponse.Close();
            }
            catch (Exception exc)
            {
                logger.ErrorFormat(exc.ToString());
            }
            return (TerminationReason)errCode;
        }

        /// <summary>
        /// Converts a 32 bit integer to an array of bytes.
        /// </summary>
        /// <param name="value">32 bit integer to convert</param>
        /// <returns></returns>
        private byte[] GetBytesFromInt32(int value)
        {
            // Little-endian order: 300 (0x12C) becomes 2C 01 00 00.
            return new byte[4] {
                (byte)value, 
                (byte)(value >> 8), 
                (byte)(value >> 16),
                (byte)(value >> 24)
            };
        }

        /// <summary>
        /// Converts 4 bytes of data to a 32 bit integer
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private int GetInt32FromBytes(byte[] bytes)
        {
            // The reverse of GetBytesFromInt32: 2C 01 00 00 gives 300. If the top bit of bytes[3]
            // is set, the result is negative.
            return bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
        }
    }
}
