/*
 * Extends ActionResult with the identifier of a policy returned by SavePolicy.
 */
namespace LANRITOR.Sdk
{
    public class PolicyResult : ActionResult
    {
        public int PolicyID;
    }
}
