namespace LANRITOR.OM.Desktop
{
    using System;
    using System.Drawing;

    // Where the program runs: Desktop hosts the service and the tray, Tray only the tray, Shutdown
    // nothing (a managed-device install owns the desktop).
    public enum OMRole
    {
        Desktop,
        Tray,
        Shutdown,
    }

    public enum OMActiontype
    {
        UnKnown,
        Label,
        Email,
        Url,
        Ticket,
        Exit,
    }

    public enum OMBalloonType
    {
        UNKNOWN,
        RAS_CONNECTED,
    }

    public enum OMIconType
    {
        UNKNOWN,
        HAPPY,
        SAD,
    }

    public enum OMToolTipType
    {
        UNKNOWN,
        DEFAULT,
    }

    // One tray menu entry of the "actions" table.
    public class OMActionItem
    {
        public OMActiontype actionType;
        public string actionLabel;
        public string actionData;
        public bool actionDeviceUrl;
        public OMActionTicket ticket;
    }

    // The ticket an action of type Ticket submits.
    public class OMActionTicket
    {
        public LANRITOR.PSAFramework.MWTicketType tickettype;
        public string menu;
        public string title;
        public bool hideTitle;
        public string body;
        public bool hideBody;
        public LANRITOR.PSAFramework.MWTicketLinesInBody linesInBody;
        public LANRITOR.PSAFramework.MWTicketPriority priority;
        public bool hidePriority;
        public int severity;
        public int assignedTo;
        public bool emailAssignedTo;
        public bool userInputRequired;
        public string userInputPrompt;
        public LANRITOR.PSAFramework.MWTicketLinesInBody userInputLinesInBody;
        public string confirmText;
    }

    public class OMBalloonItem
    {
        public OMBalloonType balloonType;
        public string balloonTitle;
        public string balloonText;
        public System.Windows.Forms.ToolTipIcon balloonIconType;
    }

    public class OMIconItem
    {
        public OMIconType icontype;
        public Icon icon;
    }

    public class OMTooltipItem
    {
        public OMToolTipType toolTipType;
        public string toolTipText;
    }
}
