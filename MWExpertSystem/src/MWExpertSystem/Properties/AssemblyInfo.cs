// log4net reads its settings from MWExpertSystem.exe.config when the service takes its first logger.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
