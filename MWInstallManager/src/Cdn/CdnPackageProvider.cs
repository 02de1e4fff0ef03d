using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using LANRITOR.SetupWCFfProxy;
using Midalin.MW.Install.Business;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace MWInstallManager.Cdn
{
    /// <summary>
    /// A package on the CDN, built for the Service Center's version. The CDN sits beside the SC's
    /// messaging services (its base is the messaging folder plus "cdn/"); the manifest
    /// &lt;CdnBaseUrl&gt;&lt;SCVersion&gt;/&lt;package&gt;.json (CdnManifestSecondary) names the package,
    /// its URL and its MD5 hash. The SC's version comes from its Installer service.
    /// </summary>
    public abstract class CdnPackageProvider
    {
        readonly string scMessagingUrl;
        readonly string packageName;
        CdnManifestSecondary manifest;
        bool manifestRead;

        protected CdnPackageProvider(string scMessagingUrl, string packageName)
        {
            this.scMessagingUrl = scMessagingUrl;
            this.packageName = packageName;
        }

        public string CdnBaseUrl { get; private set; }
        public Version SCVersion { get; private set; }

        public bool ManifestExists
        {
            get { return Manifest != null; }
        }

        CdnManifestSecondary Manifest
        {
            get
            {
                if (!manifestRead)
                {
                    manifestRead = true;
                    string manifestUrl = "";
                    try
                    {
                        SetupAdminProxy proxy = new SetupAdminProxy(scMessagingUrl);
                        CdnBaseUrl = proxy.GetBaseServiceUrl() + "cdn/";
                        SCVersion = proxy.GetInstallerService().GetSCInstallationVersion();
                        manifestUrl = CdnBaseUrl + SCVersion + "/" + packageName + ".json";
                        using (WebDownload web = new WebDownload())
                        {
                            manifest = JsonConvert.DeserializeObject<CdnManifestSecondary>(web.DownloadString(manifestUrl));
                        }
                        SetupLog.Info("CDN manifest " + manifestUrl + " names " + manifest.PackageURL);
                    }
                    catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                    {
                        SetupLog.Info("No CDN manifest " + manifestUrl);
                    }
                    catch (Exception ex)
                    {
                        SetupLog.Warn("Could not read the CDN manifest " + manifestUrl + " for " + scMessagingUrl + ": " + ex);
                    }
                }
                return manifest;
            }
        }

        /// <summary>
        /// Downloads the package the manifest names beside the program and checks its hash.
        /// </summary>
        public bool DownloadSecondaryPackage(out string strZipFileName, out string strOutError)
        {
            strZipFileName = "";
            strOutError = "";
            if (Manifest == null)
            {
                strOutError = "No CDN manifest for " + packageName + " from " + CdnBaseUrl + " for SC version " + SCVersion;
                return false;
            }
            try
            {
                string file = Path.Combine(SetupHelper.GetCurrentDir(), Manifest.PackageName);
                SetupLog.Info("Downloading " + Manifest.PackageURL + " to " + file);
                using (WebDownload web = new WebDownload(600000))
                {
                    web.DownloadFile(Manifest.PackageURL, file);
                }
                if (!string.IsNullOrEmpty(Manifest.PackageHash))
                {
                    string hash;
                    using (MD5 md5 = MD5.Create())
                    using (FileStream stream = File.OpenRead(file))
                    {
                        hash = Convert.ToBase64String(md5.ComputeHash(stream));
                    }
                    if (hash != Manifest.PackageHash)
                    {
                        strOutError = Manifest.PackageName + " has the hash " + hash + ", the CDN manifest says " + Manifest.PackageHash;
                        return false;
                    }
                }
                strZipFileName = file;
                return true;
            }
            catch (Exception ex)
            {
                strOutError = "Failed to download " + Manifest.PackageURL + ": " + ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// The install package of a Device Manager (OMLSetup) or an Onsite Manager (OMSetup).
    /// </summary>
    public class CdnPackageProviderSecondary : CdnPackageProvider
    {
        public CdnPackageProviderSecondary(string scMessagingUrl, bool isOML, bool isUpgrade)
            : base(scMessagingUrl, isOML ? OMPackageNameString.OML_SecondaryDir : OMPackageNameString.OM_SecondaryDir)
        {
            SetupLog.Info("CDN package for " + (isUpgrade ? "upgrade" : "new install") + " of " + (isOML ? "Device Manager" : "Onsite Manager"));
        }
    }

    /// <summary>
    /// The hotfix package (OMLHotfix, OMHotfix) of the SC's version: the hotfix program and its files.
    /// </summary>
    public class CdnPackageProviderHotfix : CdnPackageProvider
    {
        public CdnPackageProviderHotfix(string scMessagingUrl, bool isOML)
            : base(scMessagingUrl, isOML ? OMPackageNameString.OML_HFSecondaryDir : OMPackageNameString.OM_HFSecondaryDir)
        {
            HotfixExeFileName = isOML ? OMPackageNameString.OML_Hotfix_EXE_Name : OMPackageNameString.OM_Hotfix_EXE_Name;
        }

        public string HotfixExeFileName { get; private set; }
    }
}
