/*
 * Carries a success flag and message returned by handler operations.
 */
namespace LANRITOR.Sdk
{
    public class ActionResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
