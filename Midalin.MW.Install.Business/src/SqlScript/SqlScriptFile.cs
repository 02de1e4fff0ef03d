/*
 * Holds one SQL script to run: its resolved path, its file name, how it is to be executed, and the
 * statements already split from its text.
 */
namespace Midalin.MW.Install.Business.SqlScript
{
    using System.IO;

    public class SqlScriptFile
    {
        private string _scriptFilePath;
        private string _fileName;
        private SqlExecutionMethod _execMethod;

        private SqlQueryList _qList;

        private SqlScriptFile()
        { }

        public SqlScriptFile(string scriptFilePath, SqlExecutionMethod execMethod, SqlQueryList qList)
        {
            // FileInfo resolves a relative path against the current directory, so ScriptPath is
            // absolute while FileName keeps only the last path segment.
            FileInfo f = new FileInfo(scriptFilePath);
            this._fileName = f.Name;
            this._scriptFilePath = f.FullName;
            this._execMethod = execMethod;

            this._qList = qList;
        }//end of constructor

        public string ScriptPath { get { return _scriptFilePath; } }
        public string FileName { get { return this._fileName; } }
        public SqlExecutionMethod ExecutionMethod { get { return this._execMethod; } }

        public SqlQueryList QList { get { return _qList; } }
    }//end of class
}
