namespace LANRITOR.Sdk.Presentation.ServicesDashboard
{
    // Members for Specifying a Panel Item to be given back to SC.
    public class PanelItem
    {
        public PanelItemType PanelItemType { get; set; }

        // The Item Color
        public PanelItemColor ItemColor { get; set; }

        // Not UInt8, because C# is mangling the conversion, but that should hold 0-255
        public int DataValue { get; set; }

        // String Displayed next to Data.
        public string DataLabel { get; set; }

        public string LinkURL { get; set; }
        public string Tooltip { get; set; }
    }
}
