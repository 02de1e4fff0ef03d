/*
 * Reports whether the ASM metadata server feature is installed. It reads a product code from the
 * registry key after applying 64-bit redirection, then asks Windows Installer for the feature's
 * state; an empty or absent code means not installed.
 */
using Midalin.MW.Install.Business.Component;
using LANRITOR.Common;
using LANRITOR.Common.Msi;
using LANRITOR.Common.Msi.Enums;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using System.Resources;

namespace Midalin.MW.Install.Business.ASMMetadataServer
{
    public class ASMMetadataServerUtil
    {
        // ASM Metadata Server constants
        public const string ASM_METADATA_SERVER_COMPONENT_NAME = "Managed Workplace ASM Metadata Server";
        public const string ASM_METADATA_SERVER_ROOT_KEY = @"SOFTWARE\Obsavio MSP\Managed Workplace\MW.ASM.NanoserviceHost";

        public static bool IsASMMetadataServerInstalled()
        {
            string productCode = Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(ASM_METADATA_SERVER_ROOT_KEY), "ProductCode");
            if (string.IsNullOrEmpty(productCode))
            {
                return false;
            }

            // The stored code is wrapped in braces to form the MSI product code. Only the DEFAULT
            // and LOCAL states count as installed, so any other state returns false.
            INSTALLSTATE currentState = MsiUtils.MsiQueryFeatureState("{" + productCode + "}", "ASMMetadataServer");
            return (currentState == INSTALLSTATE.INSTALLSTATE_DEFAULT || currentState == INSTALLSTATE.INSTALLSTATE_LOCAL);
        }
    }
}
