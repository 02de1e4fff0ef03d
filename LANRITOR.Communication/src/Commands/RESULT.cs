namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Outcome of an AMT operation, carried by the AMT command data; nothing here reads a value.
    /// </summary>
    public enum RESULT
    {
    }
}
