namespace LANRITOR.OM.Desktop {
    
    
    public partial class omlconfigurationdataset : global::System.Data.DataSet {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void tooltipRowChangeEventHandler(object sender, tooltipRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void tooltipsRowChangeEventHandler(object sender, tooltipsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void userconsentRowChangeEventHandler(object sender, userconsentRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void userinputRowChangeEventHandler(object sender, userinputRowChangeEvent e);
    }
}

#pragma warning restore 1591
