/*
 * Matches a test item when any of its tags fully matches a regular expression taken from the XML
 * text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
    [Serializable]
    public class TagMatchFilter : FilterItem
    {
        private Regex regex;
        private string tagRegex;

        [XmlText]
        public string TagRegex
        {
            get => tagRegex;
            set
            {
                tagRegex = value;
                // Rebuilt on each set, URL-decoded and anchored, so "smoke.*" matches "smoke-1"
                // but not "nosmoke". Decoding turns + into a space, so a + meant for the regex has
                // to be written as %2B.
                regex = new Regex("^" + HttpUtility.UrlDecode(value) + "$");
            }
        }

        public override bool Match(TestItem testItem)
        {
            return testItem.Tags.Any(t => regex.Match(t).Success);
        }

        public override string ToString()
        {
            return string.Format("tagmatch:{0}", TagRegex);
        }
    }
}
