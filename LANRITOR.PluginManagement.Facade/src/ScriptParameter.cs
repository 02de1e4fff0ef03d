/*
 * Holds one key string, set by the constructor and changeable afterwards.
 */
namespace LANRITOR.PluginManagement.Facade
{
    public class ScriptParameter
    {
        public ScriptParameter(string key) => Key = key;
        public string Key { get; set; }
    }
}
