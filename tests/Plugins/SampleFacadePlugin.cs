using System;
using System.IO;
using LANRITOR.PluginManagement.Facade;

namespace LANRITOR.Tests.Plugins
{
    /// <summary>
    /// A small plug-in on the older facade: it logs its load through the facade's logger and
    /// registers the commands of its assembly.
    /// </summary>
    [RegisterCommands(true)]
    public class SampleFacadePlugin : ICommunicationPlugin
    {
        private static readonly Logger log = new Logger(typeof(SampleFacadePlugin));

        public void Load()
        {
            log.Info("sample facade plug-in loaded");
        }

        public Version GetVersion()
        {
            return new Version(1, 0);
        }
    }

    [Serializable]
    public class WriteFileCommandData : CommandData
    {
        public string Path { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Writes the text of its data to the file of its data.
    /// </summary>
    [Serializable]
    public class WriteFileCommand : PluginCommand<WriteFileCommandData>
    {
        public WriteFileCommand(WriteFileCommandData data) : base(data)
        {
        }

        public override void Run()
        {
            File.WriteAllText(commandData.Path, commandData.Text);
        }
    }
}
