/*
 * Combines two filters so that a test item matches when either side does.
 */
using System;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
    [Serializable]
    public class OrFilter : FilterItem
    {
        public FilterItem LeftArg;
        public FilterItem RightArg;

        public OrFilter()
        {
        }

        public OrFilter(FilterItem leftArg, FilterItem rightArg)
        {
            this.LeftArg = leftArg;
            this.RightArg = rightArg;
        }

        public override bool Match(TestItem testItem)
        {
            // Short-circuits: RightArg is not evaluated when LeftArg matches, so a null RightArg
            // throws only when the left side fails.
            if (LeftArg.Match(testItem))
            {
                return true;
            }

            return RightArg.Match(testItem);
        }

        public override string ToString()
        {
            // Two tag filters print as, for example, "@smoke | @fast".
            return string.Format("{0} | {1}", LeftArg, RightArg);
        }
    }
}
