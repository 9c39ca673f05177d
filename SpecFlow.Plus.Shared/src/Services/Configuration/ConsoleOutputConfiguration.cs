/*
 * Immutable console output settings: a background color, a default color, colors for error,
 * warning and info messages, and an optional output encoding. All values are fixed by the
 * constructor and exposed read-only. The encoding is wrapped in an FSharpOption so a caller can
 * pass None when no encoding is chosen.
 */
using System;
using System.Text;
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Services.Configuration
{
    public class ConsoleOutputConfiguration
    {
        public ConsoleOutputConfiguration(ConsoleColor backgroundColor, ConsoleColor defaultColor, ConsoleColor errorColor, ConsoleColor warningColor, ConsoleColor infoColor, FSharpOption<Encoding> consoleOutputEncoding)
        {
            BackgroundColor = backgroundColor;
            DefaultColor = defaultColor;
            ErrorColor = errorColor;
            WarningColor = warningColor;
            InfoColor = infoColor;
            ConsoleOutputEncoding = consoleOutputEncoding;
        }

        public ConsoleColor BackgroundColor { get; }

        public ConsoleColor DefaultColor { get; }

        public ConsoleColor ErrorColor { get; }

        public ConsoleColor WarningColor { get; }

        public ConsoleColor InfoColor { get; }

        public FSharpOption<Encoding> ConsoleOutputEncoding { get; }
    }
}
