/*
 * Base for command objects, each performing one action through Handle.
 */
namespace OlbConnector
{
    abstract class CommandHandler
    {
        protected CommandHandler()
        {
        }

        public abstract void Handle();
    }
}
