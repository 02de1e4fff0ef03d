/*
 * Adjusts the per-endpoint connection limit held by ServicePointManager. SetConnectionLimit sets
 * it outright. SetMinimumConnectionLimit only raises it and returns the result: an existing 2 with
 * a request of 10 gives 10, while an existing 20 stays 20.
 */
using System;
using System.Net;

namespace Midalin.MW.Business.Automation.AFP
{
    public class ConcurrentConnectionManager
    {
        public static void SetConnectionLimit(Uri uri, int connectionLimit)
        {
            ServicePointManager.FindServicePoint(uri).ConnectionLimit = connectionLimit;
        }

        public static int SetMinimumConnectionLimit(Uri uri, int connectionLimit)
        {
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(uri);
            if (servicePoint.ConnectionLimit < connectionLimit)
            {
                servicePoint.ConnectionLimit = connectionLimit;
            }
            return servicePoint.ConnectionLimit;
        }
    }
}
