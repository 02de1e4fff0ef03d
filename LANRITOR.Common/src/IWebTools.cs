/*
 * Downloads web content as a string or into a file, from a Uri or a string URL, optionally
 * ignoring SSL certificate errors or using a validation callback, and checks a URL's support for a
 * security protocol.
 */
using System;
using System.Net;
using System.Net.Security;

namespace LANRITOR.Common
{
    public interface IWebTools
    {
        string DownloadString(Uri url, bool ignoreSslCertificatErrors);
        string DownloadString(string url, bool ignoreSslCertificatErrors);
        string DownloadString(string url, bool ignoreSslCertificatErrors, RemoteCertificateValidationCallback validateServerCertificateMethod);
        bool DoesUrlSupportSecurityProtocolVersion(Uri url, SecurityProtocolType securityProtocolType);
        void DownloadFile(string url, string targetFile);
        void DownloadFile(Uri url, string targetFile);
    }
}
