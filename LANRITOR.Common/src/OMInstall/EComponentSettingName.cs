namespace LANRITOR.Common.OMInstall {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public enum EComponentSettingName {
        
        DestinationFolder,
        
        AutoScan,
        
        WsusStoreUpdateLocally,
        
        WsusLocalFolder,
        
        WsusUseDefaultWebsite,
        
        VarDomainName,
        
        SCMessagingUrl,
        
        IsHosted,
        
        MWServiceUserName,
        
        MWServicePassword,
        
        TemplateGuid_Setup,
        
        TemplateGuid_Hotfix,
        
        CustomerGuid,
        
        Destination = DestinationFolder,
        
        OMServiceUserName = MWServiceUserName,
        
        OMServicePassword = MWServicePassword,
    }
}
