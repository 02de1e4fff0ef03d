namespace LANRITOR.Sdk.Monitoring
{
    public class ScriptResult
    {
        /// <summary>
        /// The return code of the script, 
        /// where 0 typically signals success
        /// </summary>
        public int retcode;

        /// <summary>
        /// The standard output (strout) of the script
        /// </summary>
        public string stdout;

        /// <summary>
        /// The standard error (strerr) of the script
        /// </summary>
        public string stderr;
    }
}
