namespace Midalin.MW.Install.Business.Component {
    using System;
    
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    public enum EInstallSupportGroupName {
        
        SqlExpressGroup,
        
        SqlToolGroup,
        
        OMGroup,
    }

    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    public enum EInstallSupportProductName {
        
        DotNet35,
        
        DotNet4,

        DotNet48,

        WindowsInstaller,
        
        SqlExpress,
        
        PowerShell,
        
        SqlTool,
        
        OM,
        
        WSMan,
        
        SupportTools,
        
        Rsat,
    }

    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    public enum EInstallSupportSettingName {
        
        RequiredDiskSpaceInGB,
        
        InstallationTimeInSeconds,
        
        DownloadUrlX64,
        
        DownloadUrlX86,
        
        DownloadUrlX64Vista,
        
        DownloadUrlX86Vista,
        
        DownloadUrlX64Win2003,
        
        DownloadUrlX86Win2003,
        
        DownloadUrlX64Win2008,
        
        DownloadUrlX86Win2008,
        
        DownloadUrlX64Win2008R2,
        
        DownloadUrlX86Win2008R2,
        
        DownloadUrlX86WinXP,

        DownloadUrlRsatWin7x64,

        DownloadUrlRsatWin7x86,

        DownloadUrlRsatWin8x64,

        DownloadUrlRsatWin8x86,

        DownloadUrlRsatWin81x64,

        DownloadUrlRsatWin81x86,
        
        DownloadUrlRsatWin10x64,
        
        DownloadUrlRsatWin10x86,
        
        DownloadUrlX64Win8,
        
        DownloadUrlX64Win2012,
    }
}
