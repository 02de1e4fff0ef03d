/*
 * Pings one address with the managed Ping class, retrying up to a set number of attempts and
 * keeping the outcome in the instance. The constructors clamp the timeout and send TTL into fixed
 * ranges and build one PingOptions. SendEcho resets the result fields, applies the TTL and the
 * don't-fragment flag, then sends the 32-byte buffer until a reply succeeds or the attempts run
 * out. Rtt and the status fields hold the last result until the next SendEcho or until Dispose
 * zeroes and nulls them.
 */
using System;
using System.Reflection;
using System.Net.NetworkInformation;

using log4net;
using log4net.Config;

namespace LANRITOR.NetworkTools.Icmp
{
    /// <summary>
    /// Sends ICMP echo requests through the managed Ping class
    /// so we can avoid the 'PING.exe DOS CMD' popup
    /// </summary>
    public class IcmpEcho : IDisposable
    {
        #region Private Attributes

        private bool disposed = false;
        private string addr;
        /// <summary>
        /// Defaults to three attempts; EchoAttempts can change it to any value from 1 to 10.
        /// </summary>
        private int numRepeats = 3;
        private int timeout;
        private int sendTtl;
        private int replyTtl;
        /// <summary>
        /// Round-trip time in milliseconds of the successful reply; it stays 0 when no attempt
        /// succeeds.
        /// </summary>
        private long rtt;
        private bool res;
        private String statusMessage;
        /// <summary>
        /// One logger shared by all instances.
        /// </summary>
        private readonly static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        #region Ping Vars
        // This is an arbitrary set of bytes to send off
        private byte[] pingBuffer = {
                                        (byte)0x61, (byte)0x62, (byte)0x63, (byte)0x64, (byte)0x65,        // a,b,c,d,e
                                        (byte)0x66, (byte)0x67, (byte)0x68, (byte)0x69, (byte)0x6a,        // f,g,h,i,j
                                        (byte)0x6b, (byte)0x6c, (byte)0x6d, (byte)0x6e, (byte)0x6f,        // k,l,m,n,o
                                        (byte)0x70, (byte)0x71, (byte)0x72, (byte)0x73, (byte)0x74,        // p,q,r,s,t
                                        (byte)0x75, (byte)0x76, (byte)0x77, (byte)0x61, (byte)0x62,        // u,v,w,a,b
                                        (byte)0x63, (byte)0x64, (byte)0x65, (byte)0x66, (byte)0x67,        // c,d,e,f,g
                                        (byte)0x68, (byte)0x69                                              // h,i
                                    };

        /// <summary>
        /// Reply from the latest attempt; SendEcho reads its status even when that attempt failed.
        /// </summary>
        private PingReply pingReply;

        private PingOptions pingOpts;
        #endregion

        #endregion // Private Attributes

        #region Properties
        public long Rtt
        {
            get { return this.rtt;  }
        } // !Rtt

        public int EchoAttempts
        {
            // Out-of-range values fall back to 3 rather than being clamped: 0 or 11 give 3, while
            // 5 stays 5.
            set {   this.numRepeats = ((value < 1 || value > 10) ? 3 : value); }
            get {   return  this.numRepeats;   }
        } // !EchoAttempts
        #endregion // Properties

        #region Constructors
        // Standard constructor
        public IcmpEcho(string address, int aTimeout)
        {   
            this.addr       = address;
            // Timeouts outside 100–30000 ms become 3000, so 50 gives 3000 and 5000 stays 5000.
            this.timeout    = ((aTimeout < 100 || aTimeout > 30000) ? 3000 : aTimeout);
            this.sendTtl    = 128;

            this.pingOpts   = new PingOptions();
        } // !IcmpEcho

        // Overloaded constructor that contains send ttl
        public IcmpEcho(string address, int aTimeout, int send_ttl )
        {
            this.addr       = address;
            this.timeout    = ((aTimeout < 100 || aTimeout > 30000) ? 3000 : aTimeout);
            // The TTL must fit 1–255; 0 or 300 become 128.
            this.sendTtl    = ((send_ttl > 0 && send_ttl < 256) ? send_ttl : 128);

            this.pingOpts   = new PingOptions();
        }
        #endregion // Constructors
        
        #region IDisposable Methods
        // Clears the instance state when called with disposing set to true.
        public void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (this.disposed == false) 
            {
                if(disposing)
                {
                    // With pingOpts null and numRepeats 0 after this, a later SendEcho ends in its
                    // catch block and returns false.
                    this.addr           = null;
                    this.timeout        = 0;
                    this.numRepeats     = 0;
                    this.sendTtl        = 0;
                    this.replyTtl       = 0;
                    this.rtt            = 0;
                    this.statusMessage  = null;
                    this.pingBuffer     = null;
                    this.pingOpts       = null;
                    this.pingReply      = null;
                }
                // Set even when disposing is false, so any second call does nothing.
                this.disposed = true;
            }
        } // !Dispose(bool)

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        #endregion // !IDisposable Methods

        #region Icmp Library Methods
        public bool SendEcho()
        {
            long attemptedPings = 0;
            
            // Reset first so a failed run never reports values from a previous call.
            this.res            = false;
            this.statusMessage  = Enum.GetName(typeof(IPStatus), IPStatus.Unknown);
            this.rtt            = this.replyTtl = 0;
            try
            {
                // A fresh Ping for each call; using disposes it after the loop or after an
                // exception.
                using (Ping pingSender = new Ping())
                {
                    this.pingOpts.Ttl           = this.sendTtl;
                    // DontFragment means the 32-byte payload must pass unsplit.
                    this.pingOpts.DontFragment  = true;

                    // With numRepeats 3 and no success, attempts 0, 1 and 2 are sent and the loop
                    // exits with res still false.
                    while(attemptedPings < this.numRepeats)
                    {
                        logger.Debug("Sending icmp echo to: " + this.addr + " timeout: " + this.timeout);
                        
                        this.pingReply      = pingSender.Send(this.addr, this.timeout, this.pingBuffer, this.pingOpts);

                        logger.Debug("PingReply IPStatus: " + this.pingReply.Status.ToString());

                        if(this.pingReply.Status == IPStatus.Success)
                        {
                            this.rtt        = this.pingReply.RoundtripTime;
                            // Reply options can be null, in which case the reply TTL stays 0.
                            this.replyTtl   = (this.pingReply.Options != null) ? this.pingReply.Options.Ttl : 0;
                            this.res        = true;
                        }

                        // Records the status name of each attempt, so after all attempts fail it
                        // holds the last failure, e.g. TimedOut.
                        this.statusMessage = Enum.GetName(typeof(IPStatus), pingReply.Status);
                        if(res == true)
                            break;

                        attemptedPings++;
                    } // !while

                } // !using
            }
            catch(Exception)
            {
                // Any exception from Ping or from a null field ends all attempts; res stays false
                // and the status reverts to Unknown.
                this.statusMessage = Enum.GetName(typeof(IPStatus), IPStatus.Unknown);
            }
            logger.Debug("Returning: " + this.res.ToString());
            return this.res;
        } // !SendEcho
        #endregion // !IcmpEcho Library Methods
    }
}
