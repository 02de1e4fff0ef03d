/*
 * Asks a locator service for the secure cloud endpoints of a customer and returns the messaging
 * endpoint as a Uri. It sends an HTTP GET with the customer GUID as the omGuid query value, reads
 * the first line of the reply and splits it on semicolons into a console URL, a messaging URL and
 * an optional RGFQDN, holding these in an SCLocatorData that lives only inside the call. Failures
 * are logged instead of thrown, and the caller gets null unless at least two fields came back.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using LANRITOR.Common;
using log4net;

namespace LANRITOR.OM.Desktop
{
    public class SCLocatorUtil
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Parsed reply fields; UsingRG and RGFQDN are set only when the reply carries a third
        /// field.
        /// </summary>
        public class SCLocatorData
        {
            public bool   IsValid        = true;
            public string SCUrl          = String.Empty;
            public string SCMessagingUrl = String.Empty;
            public string RGFQDN         = String.Empty;
            public bool   UsingRG        = false;
        }

        /// <summary>
        /// Get the secure cloud messageing url by consuncting the default url with the customer guid, and
        /// send out a request and process the response. SC will return [SC Console URL];[SC Messaging URL]. 
        /// </summary>
        /// <param name="customerGuid"></param>
        /// <returns>The SC message Url; null when the request fails or the reply has no messaging url</returns>
        public static Uri GetScMessagingUrl(Guid customerGuid)
        {
            SCLocatorData scLocatorData = new SCLocatorData();
            // Starts invalid so that only a reply with at least two fields can make the result
            // non-null.
            scLocatorData.IsValid = false;
            HttpWebResponse response = null;
            try
            {
                // Trimming trailing slashes keeps a configured "…/" base from yielding
                // "/?omGuid="; the GUID is written in its default hyphenated form.
                String       SCLocatorUrl = SCLocatorHelper.GetSCLocatorURL().TrimEnd(new char[] { '/' }) + "?omGuid=" + customerGuid.ToString();
                HttpWebRequest  request   = (HttpWebRequest) WebRequest.Create(SCLocatorUrl);
                request.Method = "GET";
                response  = (HttpWebResponse)request.GetResponse();

                if (response != null)
                {
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    // Only the first line of the body is used; an empty body gives null here,
                    // Split then throws, and the catch below logs it.
                    string val      = sr.ReadLine();
                    sr.Close();
                    string[] urls   = val.Split(new char[] {';'});
                    // For a reply of "A;B" the messaging URL is B and UsingRG stays false; for
                    // "A;B;C" RGFQDN becomes C; for "A" nothing is set and null is returned;
                    // fields after the third are ignored.
                    if (urls.Length >= 2)
                    {
                        scLocatorData.IsValid = true;
                        scLocatorData.SCUrl          = urls[0];
                        scLocatorData.SCMessagingUrl = urls[1];
                    }
                    if (urls.Length >= 3)
                    {
                        scLocatorData.UsingRG = true;
                        scLocatorData.RGFQDN  = urls[2];
                    }
                }

                response.Close();
            }
            catch (Exception ex)
            {
                // Errors from GetResponse, such as failed connections or error statuses, and parse
                // errors all end here, leaving IsValid as it was when the error occurred.
                logger.ErrorFormat("GetScMessagingUrl: error({0})", ex);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GetScMessagingUrl: ScUrl({0}) ScMUrl({1}) RGFQDN({2})", scLocatorData.SCUrl, scLocatorData.SCMessagingUrl, scLocatorData.RGFQDN);
            }
            // The Uri is built outside the try, so a messaging field that is not an absolute URI
            // raises here to the caller.
            return scLocatorData.IsValid ? new Uri(scLocatorData.SCMessagingUrl) : null;
        }
    }
}
