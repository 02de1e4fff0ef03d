/*
 * Holds the command line and script type that ParseScript reads from the single Script element for
 * script-mode runs.
 */
namespace MWAutomationRunner
{
    public class MWAutomatedTaskScript
    {
        string commandLine;
        MWAutomatedTaskScriptType scriptType;

        public string CommandLine
        {
            get { return commandLine; }
            set { commandLine = value; }
        }

        public MWAutomatedTaskScriptType ScriptType 
        {
            get { return scriptType; }
            set { scriptType = value; }
        }
    }
}
