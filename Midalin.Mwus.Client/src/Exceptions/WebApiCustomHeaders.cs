/*
 * String constants naming the Web API error code and error argument headers.
 */
namespace Midalin.Mwus.Client.Exceptions
{
    public static class WebApiCustomHeaders
    {
        public const string MwusWebApiErrorHeader = "X-MwusWebApiError";
        public const string MwusWebApiErrorArgHeader = "X-MwusWebApiErrorArg";
    }
}
