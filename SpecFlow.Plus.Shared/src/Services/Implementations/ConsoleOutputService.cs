/*
 * Writes text to the console in colors taken from the configuration, with one foreground color per
 * message kind (default, error, warning, info) over a shared background. Every public write goes
 * through one of two private helpers. Each helper takes a process-wide lock, sets the colors,
 * writes, and then restores the colors captured when the service was built, so output from
 * concurrent threads does not mix colors.
 */
namespace SpecFlow.Plus.Shared.Services.Implementations
{
    using System;
    using SpecFlow.Plus.Shared.Services.Configuration;
    using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

    public class ConsoleOutputService : IOutputService
    {
        /// <summary>
        /// Static, so every instance shares one lock; console colors are process-wide state, and
        /// per-instance locks would let writes from different instances interleave.
        /// </summary>
        private static readonly object SyncLock = new object();
        private readonly ConsoleOutputConfiguration _consoleOutputConfiguration;
        private readonly ConsoleColor _resetForegroundColor;
        private readonly ConsoleColor _resetBackgroundColor;

        public ConsoleOutputService(ConsoleOutputConfiguration consoleOutputConfiguration)
        {
            _consoleOutputConfiguration = consoleOutputConfiguration;

            // The colors in effect at construction are the ones restored after every write, not
            // the ones current at the time of each call.
            _resetForegroundColor = Console.ForegroundColor;
            _resetBackgroundColor = Console.BackgroundColor;

            // The output encoding is changed only when the configuration holds a value; otherwise
            // the console keeps its current encoding.
            if (consoleOutputConfiguration.ConsoleOutputEncoding.IsSome())
            {
                Console.OutputEncoding = consoleOutputConfiguration.ConsoleOutputEncoding.Value;
            }
        }

        public void Write(string value)
        {
            this.WriteSync(value, _consoleOutputConfiguration.BackgroundColor, _consoleOutputConfiguration.DefaultColor);
        }

        public void WriteLine()
        {
            // Writes an empty string, so only a line terminator appears.
            this.WriteLine(string.Empty);
        }

        public void WriteLine(string value)
        {
            this.WriteLineSync(value, _consoleOutputConfiguration.BackgroundColor, _consoleOutputConfiguration.DefaultColor);
        }

        public void WriteErrorLine(string value)
        {
            this.WriteLineSync(value, _consoleOutputConfiguration.BackgroundColor, _consoleOutputConfiguration.ErrorColor);
        }

        public void WriteWarningLine(string value)
        {
            this.WriteLineSync(value, _consoleOutputConfiguration.BackgroundColor, _consoleOutputConfiguration.WarningColor);
        }

        public void WriteInfoLine(string value)
        {
            this.WriteLineSync(value, _consoleOutputConfiguration.BackgroundColor, _consoleOutputConfiguration.InfoColor);
        }

        private void WriteSync(string value, ConsoleColor bg, ConsoleColor fg)
        {
            lock (SyncLock)
            {
                this.SetColors(bg, fg);

                try
                {
                    Console.Write(value);
                }
                finally
                {
                    // Runs in finally so the console colors are restored even if the write throws.
                    this.ResetColors();
                }
            }
        }

        private void WriteLineSync(string value, ConsoleColor bg, ConsoleColor fg)
        {
            lock (SyncLock)
            {
                this.SetColors(bg, fg);

                try
                {
                    Console.WriteLine(value);
                }
                finally
                {
                    this.ResetColors();
                }
            }
        }

        private void SetColors(ConsoleColor background, ConsoleColor foreground)
        {
            Console.BackgroundColor = background;
            Console.ForegroundColor = foreground;
        }

        private void ResetColors()
        {
            this.SetColors(_resetBackgroundColor, _resetForegroundColor);
        }
    }
}
