using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("LANRITOR.Tests.TestFramework", "LANRITOR.Tests")]

namespace LANRITOR.Tests
{
    /// <summary>
    /// xunit's framework with each run's leavings cleared: Mono's machine registry is a folder of the run's own
    /// (MONO_REGISTRY_PATH, handed on to the programs the tests start), removed at its end, and the folders
    /// ProgramRunner.NewDir makes are removed when the test that made them has ended (its Dispose too), or
    /// a fixture's when its collection has. Messages are reported at once, so that this happens in step.
    /// </summary>
    public class TestFramework : XunitTestFramework
    {
        public TestFramework(IMessageSink sink) : base(sink) { }

        protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assembly)
        {
            return new Executor(assembly, SourceInformationProvider, DiagnosticMessageSink);
        }

        private class Executor : XunitTestFrameworkExecutor
        {
            public Executor(AssemblyName a, ISourceInformationProvider s, IMessageSink d) : base(a, s, d) { }

            protected override void RunTestCases(IEnumerable<IXunitTestCase> testCases, IMessageSink sink, ITestFrameworkExecutionOptions options)
            {
                string registry = Path.Combine(Path.GetTempPath(), "lanritor-tests", "registry-" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
                options.SetValue<bool?>("xunit.execution.SynchronousMessageReporting", true);
                base.RunTestCases(testCases, new Cleaner(sink, registry), options);
            }
        }

        private class Cleaner : Xunit.LongLivedMarshalByRefObject, IMessageSink
        {
            private readonly IMessageSink next;
            private readonly string registry;
            private int testStart;

            public Cleaner(IMessageSink next, string registry) { this.next = next; this.registry = registry; }

            public bool OnMessage(IMessageSinkMessage message)
            {
                if (message is ITestStarting) testStart = ProgramRunner.DirCount;
                else if (message is ITestFinished) ProgramRunner.RemoveDirs(testStart);
                else if (message is ITestCollectionFinished) ProgramRunner.RemoveDirs(0);
                else if (message is ITestAssemblyFinished && Directory.Exists(registry))
                {
                    try { Directory.Delete(registry, true); }
                    catch (IOException) { } // a value still being written: seen in the temp folder
                }
                return next.OnMessage(message);
            }
        }
    }
}
