/*
 * Compiles C# source text into an in-memory assembly, then calls a named method on a named class
 * in it through reflection. The source overload runs CompileCode and then the assembly overloads.
 * The four-argument assembly overload passes a null target to the ref overload, so each such call
 * builds a fresh instance for instance methods. Callers that keep the ref object between calls
 * reuse one instance, and an empty function name only creates that instance. Compilation
 * references every assembly loaded in the current AppDomain that has a file location, so the
 * source can use the types those assemblies provide.
 */
using System;
using System.Text;
using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using LANRITOR.Common;

namespace LANRITOR.Common 
{
    public class CodeCompiler
    {
        /// <summary>
        /// Compiles on every call, so repeated calls with the same source each produce a new
        /// assembly; nothing is cached here.
        /// </summary>
        public static object Execute(string source, string className, string functionName, params object[] parameters)
        {
            Assembly assembly = CompileCode(source);
            return Execute(assembly, className, functionName, parameters);
        }

        public static object Execute(Assembly a, string className, string functionName, object[] parameters, ref object callingObject)
        {
            object objectReturned = null;
            // An empty name means construct only: the else branch stores a new instance in
            // callingObject and the method returns null.
            if (functionName.Length > 0)
            {
                Type t = a.GetType(className);

                MethodInfo mi = t.GetMethod(functionName);
                if (parameters == null)
                {
                    parameters = new object[] { };
                }

                // If no public method with that name is found, nothing is invoked and null is
                // returned.
                if (mi != null)
                {
                    if (mi.IsStatic)
                    {
                        objectReturned = mi.Invoke(null, parameters);
                    }
                    else
                    {
                        // An instance is created only when the caller passes none. Because
                        // callingObject is ref, the new instance goes back to the caller, so later
                        // calls can invoke on the same object and keep its state.
                        if(callingObject == null)
                            callingObject = t.Assembly.CreateInstance(t.FullName);
                        objectReturned = mi.Invoke(callingObject, parameters);
                    }
                }
            }
            else 
            {
                Type t = a.GetType(className);
                callingObject = t.Assembly.CreateInstance(t.FullName);
            }
            return objectReturned;
        }

        public static object Execute(Assembly assembly, string className, string functionName, object[] parameters)
        {
            object callingObject = null;
            return Execute(assembly, className, functionName, parameters, ref callingObject);
        }


        public static Assembly CompileCode(string source)
        {
            CodeDomProvider provider = new CSharpCodeProvider();
            // Setup our options
            CompilerParameters options = new CompilerParameters();
            options.GenerateExecutable = false;
            // The assembly stays in memory and is returned through CompiledAssembly; no output
            // file is requested.
            options.GenerateInMemory = true;
            options.IncludeDebugInformation = false;


            // Add any references we need
            foreach(Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    // Reading Location on a dynamic assembly throws NotSupportedException, so such
                    // assemblies are skipped and every other loaded assembly becomes a reference.
                    options.ReferencedAssemblies.Add(assem.Location);
                }
                catch (NotSupportedException)
                {
                    // this happens for dynamic assemblies, so just ignore it. 
                }

            }
            options.WarningLevel = 1;
            options.TreatWarningsAsErrors = false;
            options.CompilerOptions = "/optimize"; // Optimize code.
            // Perform the compilation
            CompilerResults results = provider.CompileAssemblyFromSource(options, new string[] {source});
            // Errors also holds warnings, but only actual errors cause a throw. The
            // message includes the full source.
            if (results.Errors.HasErrors)
            {
                // The message starts with the source and the assembly path, then lists each
                // compiler error or warning on its own line.
                StringBuilder errors = new StringBuilder();
                errors.AppendFormat("Errors building {0} into {1}\n\n",
                    source, results.PathToAssembly);
                foreach (CompilerError ce in results.Errors)
                {
                    errors.Append(ce.ToString());
                    errors.Append("\n");
                }
                throw new Exception(errors.ToString());
            }

            // Don't return the results, return the assembly
            return results.CompiledAssembly;
        }
    }
}
