/*
 * String helpers: null, empty and whitespace tests usable as extension calls, removal of common
 * whitespace characters, and splitting on a whole-string separator.
 */
using System;

namespace SpecFlow.Plus.Shared.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotNullOrWhiteSpace(this string value)
        {
            return !value.IsNullOrWhiteSpace();
        }

        public static string StripWhitespaces(this string value)
        {
            // Only spaces, newlines, carriage returns and tabs are removed, so ' a b ' becomes
            // 'ab' and other whitespace stays; a null value throws.
            return value.Replace(" ", "")
                        .Replace("\n", "")
                        .Replace("\r", "")
                        .Replace("\t", "");
        }

        public static string[] SplitByString(this string value, string separator, StringSplitOptions options)
        {
            // Wraps the separator in an array to reach the string-separator overload of Split.
            return value.Split(new[] { separator }, options);
        }
    }
}
