using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services.Implementations;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.ConsoleRunner;
using TechTalk.SpecRun.ConsoleRunner.Infrastructure;
using Xunit;

namespace SpecRun.Tests
{
    public class ConsoleRunnerTests
    {
        private class CountingLogger : TestLogger
        {
            public int Count;
            public CountingLogger() : base(new RealTimeService()) { }
            /// <summary>
            /// Interlocked, as lines arrive from several threads at once.
            /// </summary>
            public override void Log(LogEntry logEntry, string threadName) => Interlocked.Increment(ref Count);
            public override void LogInternal(string message) { }
        }

        [Fact]
        public void The_log_keeps_every_line_of_the_test_threads_while_loggers_come_and_go()
        {
            var logger = CommonContainerBuilder.Create().Resolve<ILogger>();

            // Four tasks of 10,000 lines each: 40,000 lines in all.
            var threads = Task.WhenAll(Enumerable.Range(0, 4).Select(_ => Task.Run(() =>
            {
                for (var i = 0; i < 10000; i++)
                    logger.Info("line");
            })));
            // Loggers are attached and detached while the lines are written; no line may be lost
            // through that.
            while (!threads.IsCompleted)
            {
                var passing = new CountingLogger();
                logger.AttachTestLogger(passing);
                logger.DetachTestLogger(passing);
            }
            threads.GetAwaiter().GetResult();

            // Attached only after all lines were written, so the count of 40,000 holds only if
            // attaching hands over every kept line.
            var counting = new CountingLogger();
            logger.AttachTestLogger(counting);
            Assert.Equal(40000, counting.Count);
        }

        private const string SignUp = "Please sign-up for your free SpecFlow account or sign-in with your already existing account here:";

        private static string TargetFolder()
        {
            var folder = Directory.CreateTempSubdirectory("specrun-target-").FullName;
            // Any real assembly serves as the target. notes.txt is a file that is neither a
            // profile nor an assembly.
            File.Copy(typeof(TechTalk.SpecRun.VersionInfo).Assembly.Location, Path.Combine(folder, "some.dll"));
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a test target");
            return folder;
        }

        [Theory]
        [InlineData("run", "some.dll")]
        [InlineData("buildserverrun", "some.dll", "--buildserver", "TeamCity")]
        public void Without_activation_a_run_prints_the_sign_up_message_and_fails(params string[] args)
        {
            // Each run uses a fresh folder.
            var (exitCode, output, _) = SpecRunProcess.Run(TargetFolder(), args);

            Assert.Contains(SignUp, output);
            Assert.Contains("/clientactivation/welcome/Runner/", output);
            Assert.NotEqual(0, exitCode);
        }

        [Theory]
        [InlineData("missing.dll", "Test target file '{0}' not found.")]
        [InlineData("notes.txt", "Invalid target file '{0}'. The test target file has to be either a test profile or an assembly.")]
        public void A_missing_or_wrong_target_is_reported_and_fails(string target, string message)
        {
            var folder = TargetFolder();

            var (exitCode, output, _) = SpecRunProcess.Run(folder, "run", target);

            // The message names the full path: folder joined with the target.
            Assert.Contains(string.Format(message, Path.Combine(folder, target)), output);
            Assert.NotEqual(0, exitCode);
        }

        [Fact]
        public void A_malformed_filter_is_a_configuration_error_before_the_run()
        {
            var (exitCode, output, _) = SpecRunProcess.Run(TargetFolder(), "run", "some.dll", "--filter", "@smoke &");

            Assert.Contains("Configuration error: Invalid filter expression '@smoke &'", output);
            Assert.NotEqual(0, exitCode);
        }

        [Fact]
        public void Without_an_interactive_console_the_simplified_tracer_is_used()
        {
            using var container = new ConsoleRunnerContainerBuilder().Build();

            // The test host has no interactive console, so the simplified tracer is the one
            // expected.
            Assert.False(ConsoleProgressTracer.IsEnabled());
            Assert.IsType<SimplifiedConsoleProgressTracer>(container.Resolve<ConsoleRunnerEngine>().GetTracer());
        }

        [Fact]
        public void Without_a_verb_the_usage_is_printed()
        {
            // No arguments at all; the usage goes to standard error.
            var (exitCode, _, error) = SpecRunProcess.Run(TargetFolder());

            Assert.Contains("No verb selected.", error);
            Assert.Contains("buildserverrun", error);
            Assert.NotEqual(0, exitCode);
        }
    }
}
