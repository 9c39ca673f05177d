using System;
using System.Collections.Generic;

namespace TechTalk.SpecRun.Framework.Filtering
{
    /// <summary>
    /// Parses the filter syntax that the filter items print: "@tag", "tagmatch:regex",
    /// "testpath:path", combined with "&amp;" / "and", "|" / "or", "!" / "not" and parentheses.
    /// "!" binds tightest, then "&amp;", then "|".
    /// </summary>
    public class FilterExpressionParser : IFilterExpressionParser
    {
        private List<string> _tokens;
        private int _position;
        private string _expression;

        /// <summary>
        /// The parse state lives in fields that each call resets, so one instance must handle one
        /// Parse at a time. An empty or all-whitespace expression throws "a filter is missing at
        /// the end".
        /// </summary>
        public FilterItem Parse(string filterExpression)
        {
            _expression = filterExpression;
            _tokens = Tokenize(filterExpression);
            _position = 0;
            var result = ParseOr();
            // Leftover tokens are an error, e.g. "@a @b" parses "@a" and then fails on "@b".
            if (_position < _tokens.Count)
            {
                throw Error($"unexpected '{_tokens[_position]}'");
            }

            return result;
        }

        private FilterItem ParseOr()
        {
            var left = ParseAnd();
            while (Accept("|", "or"))
            {
                // Chains group to the left: "@a | @b | @c" becomes Or(Or(@a, @b), @c).
                left = new OrFilter(left, ParseAnd());
            }

            return left;
        }

        private FilterItem ParseAnd()
        {
            var left = ParseNot();
            while (Accept("&", "and"))
            {
                left = new AndFilter(left, ParseNot());
            }

            return left;
        }

        private FilterItem ParseNot()
        {
            // Recursion allows stacked negation such as "!!@a" or "not not @a". The word forms
            // match in any case.
            if (Accept("!", "not"))
            {
                return new NotFilter(ParseNot());
            }

            // Parentheses have no word form, so the symbol is passed twice.
            if (Accept("(", "("))
            {
                var inner = ParseOr();
                if (!Accept(")", ")"))
                {
                    throw Error("missing ')'");
                }

                return inner;
            }

            if (_position >= _tokens.Count)
            {
                throw Error("a filter is missing at the end");
            }

            var token = _tokens[_position++];
            // A bare "@" is not a tag and ends in the unknown-filter error below; the same goes
            // for a prefix with nothing after it.
            if (token.StartsWith("@") && token.Length > 1)
            {
                return new TagFilter { Tag = token.Substring(1) };
            }

            // The prefix matches in any case, but the regex after it is kept exactly as written.
            if (token.StartsWith("tagmatch:", StringComparison.OrdinalIgnoreCase) && token.Length > "tagmatch:".Length)
            {
                return new TagMatchFilter { TagRegex = token.Substring("tagmatch:".Length) };
            }

            if (token.StartsWith("testpath:", StringComparison.OrdinalIgnoreCase) && token.Length > "testpath:".Length)
            {
                return new TestPathFilter { Path = token.Substring("testpath:".Length) };
            }

            throw Error($"unknown filter '{token}'");
        }

        private bool Accept(string symbol, string word)
        {
            if (_position < _tokens.Count &&
                (_tokens[_position] == symbol || string.Equals(_tokens[_position], word, StringComparison.OrdinalIgnoreCase)))
            {
                _position++;
                return true;
            }

            return false;
        }

        private SpecRunConfigurationException Error(string reason)
        {
            return new SpecRunConfigurationException($"Invalid filter expression '{_expression}': {reason}.");
        }

        private static List<string> Tokenize(string expression)
        {
            var tokens = new List<string>();
            var index = 0;
            while (index < expression.Length)
            {
                var c = expression[index];
                if (char.IsWhiteSpace(c))
                {
                    index++;
                }
                else if ("()&|!".IndexOf(c) >= 0)
                {
                    tokens.Add(c.ToString());
                    index++;
                }
                else
                {
                    // Parentheses opened inside a filter (a regex group, a title) belong to it,
                    // with what stands between them.
                    var start = index;
                    var depth = 0;
                    while (index < expression.Length && !char.IsWhiteSpace(expression[index]) &&
                           (depth > 0 || "()&|".IndexOf(expression[index]) < 0 || expression[index] == '('))
                    {
                        // Inside an open group, "&", "|" and ")" stay in the token. At depth 0 a
                        // ")" ends it. Example: "(tagmatch:(x|y))" gives "(", "tagmatch:(x|y)",
                        // ")".
                        depth += expression[index] == '(' ? 1 : expression[index] == ')' ? -1 : 0;
                        index++;
                    }

                    tokens.Add(expression.Substring(start, index - start));
                }
            }

            return tokens;
        }
    }
}
