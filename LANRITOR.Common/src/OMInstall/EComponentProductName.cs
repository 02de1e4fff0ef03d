namespace LANRITOR.Common.OMInstall {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public enum EComponentProductName {
        
        WSUS,
        
        SqlExpress,
        
        SqlTool,
        
        OM,
        
        SQLEXPRESS = SqlExpress,
        
        SQLTOOLS_X64 = SqlTool,
        
        OMADMIN = OM,
    }
}
