namespace LANRITOR.Common.WindowsEvent
{
    public enum MWWindowsEventNT6Level : short
    {
        // Error events 
        // Represented in event filter as:
        //		2(Errors)   
        Error = 1,

        // Warning events 
        // Represented in event filter as:
        //		3(Warnings)
        Warning = 2,

        // Information events 
        // Represented in event filter as:
        //		1(Information)
        Information = 3,

        // Success Audits events 
        // Represented in event filter as:
        //		12(Success Audit)
        AuditSuccess = 4,

        // Failure Audits events 
        // Represented in event filter as:
        // 14(Failure Audit)	
        AuditFailure = 5,

        // Critical events 
        // Represented in event filter as:
        // 4(Critical) 
        Critical = 6,

        // Verbose events 
        // Represented in event filter as:
        // 5(Verbose)
        Verbose,
    }
}
