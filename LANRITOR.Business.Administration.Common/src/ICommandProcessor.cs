using System.Data;

namespace LANRITOR.Business.Administration.Common
{
    /// <summary>
    /// Takes the text-based commands that the Service Center queues for a site, by name, with
    /// their data set.
    /// </summary>
    public interface ICommandProcessor
    {
        bool IsInterestedIn(string commandName);

        void ProcessCommand(string commandName, DataSet ds);
    }
}
