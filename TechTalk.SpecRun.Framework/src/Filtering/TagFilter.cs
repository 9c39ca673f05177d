/*
 * Matches a test item whose Tags collection contains the given tag; it prints as "@" followed by
 * the tag.
 */
using System;
using System.Xml.Serialization;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
    [Serializable]
    public class TagFilter : FilterItem
    {
        [XmlText]
        public string Tag { get; set; }

        public override bool Match(TestItem testItem)
        {
            return testItem.Tags.Contains(Tag);
        }

        public override string ToString()
        {
            return string.Format("@{0}", Tag);
        }
    }
}
