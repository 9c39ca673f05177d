/*
 * Matches a test item's path against the Path pattern, in which * is a wildcard and an encoded %2a
 * stands for a literal asterisk. The pattern is normalized segment by segment and turned into a
 * case-insensitive regex. That regex is searched for in the item's path from TestPathProvider, and
 * both sides are wrapped in slashes, so the pattern must cover whole segments but can match at any
 * depth. The regex is rebuilt on every Match call.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using TechTalk.SpecRun.Common.Helper;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
    [Serializable]
    public class TestPathFilter : FilterItem, ITestPathFilter
    {
        private string _path;

        [XmlText]
        public string Path
        {
            get => _path;
            set => _path = value;
        }

        private string NormalizeValue(string value)
        {
            const string encodedAsteriskMarker = "D90D7796B3650";

            // Lowercasing first means %2A is masked too; the mask stops the decode-encode round
            // trip from turning it into a bare * wildcard.
            var maskedValue = value.ToLowerInvariant().Replace("%2a", encodedAsteriskMarker);
            var result = value.StartsWith("/") ? "/" : "";

            // Empty segments add nothing: "/a//b" builds "/", "/a", "/a/", then "/a/b".
            foreach (var element in maskedValue.Split('/'))
            {
                var separatorPos = element.IndexOf(":");
                var pathNodeName = element.Substring(separatorPos + 1);
                // Only the text after the first colon is round-tripped, so "my%20test" and "my
                // test" both become "my+test".
                string encodedPathNodeName = UrlEncodeDecode(pathNodeName);

                string normalizedElement;
                if (separatorPos >= 0)
                {
                    normalizedElement = element.Substring(0, separatorPos) + ":" + encodedPathNodeName;
                }
                else
                {
                    normalizedElement = encodedPathNodeName;
                }

                if (StringExtensions.IsNullOrWhiteSpace(result))
                {
                    result = normalizedElement;
                }
                else
                {
                    result = result + (result.EndsWith("/") ? "" : "/") + normalizedElement;
                }
            }

            return result.Replace(encodedAsteriskMarker, "%2a");
        }

        private string UrlEncodeDecode(string match)
        {
            return HttpUtility.UrlEncode(HttpUtility.UrlDecode(match));
        }

        private Regex CreateMatchRe()
        {
            const string wildcardMarker = "D90D7796B3651";
            return new Regex(Regex.Escape(("/" + NormalizeValue(Path) + "/").Replace("*", wildcardMarker))
                                        .Replace("%2a", "\\*")
                                        .Replace(wildcardMarker, ".*"), RegexOptions.IgnoreCase);
        }

        public override bool Match(TestItem testItem)
        {
            var matchRe = CreateMatchRe();

            TestPathProvider pathProvider = new TestPathProvider();

            var testItemPath = "/" + pathProvider.CalculatePath(testItem, true) + "/";

            return matchRe.Match(testItemPath).Success;
        }

        public override string ToString()
        {
            return "testpath:" + Path;
        }
    }
}
