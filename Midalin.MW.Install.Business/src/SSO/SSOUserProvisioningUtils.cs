/*
 * Reports whether the Entra ID user provisioning endpoint is present on this machine. It requires
 * the product's key under HKLM (path adjusted for 64-bit redirection), reads the ProductCode value
 * stored there, and asks Windows Installer for the state of the EntraIDSSO feature of that
 * product.
 */
using System;
using Microsoft.Win32;
using LANRITOR.Common;
using LANRITOR.Common.Msi;
using LANRITOR.Common.Msi.Enums;

namespace Midalin.MW.Install.Business.SSO
{
    public class SSOUserProvisioningUtils
    {
        public const string SSORootKey = @"SOFTWARE\Obsavio MSP\Managed Workplace\MW.SCIM";
        public const string SSOProductName = "Obsavio RMM Entra ID User Provisioning Endpoint";
        public const string SSOFeatureName = "EntraIDSSO";

        public static bool IsSSOEndpointInstalled()
        {
            // The key handle is opened only to check that it exists and is closed right after.
            var ssoRegKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(SSORootKey));
            if (ssoRegKey == null)
                return false;
            ssoRegKey.Close();


            var uninstallGuid = Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(SSORootKey), "ProductCode");
            if (string.IsNullOrEmpty(uninstallGuid)) return false;
            // Braces are stripped here and added back below, so a code stored with or without them
            // becomes the same "{guid}" form.
            uninstallGuid = uninstallGuid.Replace("{", "").Replace("}", "");

            var connectivityFeatureState = MsiUtils.MsiQueryFeatureState("{" + uninstallGuid + "}", SSOFeatureName);
            // Only a local or default install counts; any other feature state gives false.
            return connectivityFeatureState == INSTALLSTATE.INSTALLSTATE_DEFAULT || connectivityFeatureState == INSTALLSTATE.INSTALLSTATE_LOCAL;
           
        }

    }
}
