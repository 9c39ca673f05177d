using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TechTalk.SpecRun.Framework.Services
{
    /// <summary>
    /// Joins arguments with spaces; an argument that is empty or holds a space or a quote is
    /// quoted, with its quotes and the backslashes before them escaped, so each comes back whole.
    /// </summary>
    public class CommandLineArgumentBuilder : ICommandLineArgumentBuilder
    {
        private readonly List<string> _arguments = new List<string>();

        public ICommandLineArgumentBuilder AppendArgument(string argument)
        {
            _arguments.Add(argument);
            return this;
        }

        public string BuildArgumentsString()
        {
            return string.Join(" ", _arguments.Select(Quote));
        }

        private static string Quote(string argument)
        {
            if (argument.Length > 0 && !argument.Any(c => char.IsWhiteSpace(c) || c == '"'))
            {
                return argument;
            }

            // Backslashes are doubled before a quote and before the closing quote; a quote becomes \".
            var escaped = Regex.Replace(argument, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }
    }
}
