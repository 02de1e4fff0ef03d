namespace LANRITOR.Common
{
    /// <summary>
    /// Stored as a byte. Unchanged = 0 makes default(ChangeType) mean no action.
    /// </summary>
    public enum ChangeType : byte
    {
        Unchanged = 0, // Do not take any action on this.
        New = 1, // Add as new entry
        Deleted = 2, // Delete
        Modified = 3, // Modify
    }
}
