using System;

namespace LANRITOR.NetworkTools.RemoteCommand
{
    public interface IRemoteCommandProvider : IProtocolProvider
    {
        void TestRemoteCommandExecution(string targetIPAddress, string userName, string password);
        void TransferFile(string targetIPAddress, string userName, string password, string src, string dst);
        bool DoesDirectoryExist(string targetIPAddress, string userName, string password, string dirPath);
        bool CreateDirectory(string targetIPAddress, string userName, string password, string dirPath, out string stdError);
        bool DeleteDirectory(string targetIPAddress, string userName, string password, string dirPath, bool bRecursive, out string stdError);
        void ExecuteCommand(string targetIPAddress, string userName, string password, string command, TimeSpan commandTimeout, out string stdOut, out string stdErr, out int retCode);
        void ExecuteCommand(string targetIPAddress, string userName, string password, string command, out string stdOut, out string stdErr, out int retCode);
        void ExecuteQuickCommand(string targetIPAddress, string userName, string password, string command, out string stdOut, out string stdErr, out int retCode);
        void ExecuteSlowCommand(string targetIPAddress, string userName, string password, string command, out string stdOut, out string stdErr, out int retCode);
    }
}
