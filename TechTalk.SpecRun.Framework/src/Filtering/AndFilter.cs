/*
 * Matches a test item only when both child filters match, and checks the right filter only after
 * the left one succeeds. ToString joins the two filters with an ampersand.
 */
using System;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
	[Serializable]
	public class AndFilter : FilterItem
	{
		public FilterItem LeftArg;
		public FilterItem RightArg;

		public AndFilter()
		{
		}

		public AndFilter(FilterItem leftArg, FilterItem rightArg)
		{
			LeftArg = leftArg;
			RightArg = rightArg;
		}

		public override bool Match(TestItem testItem)
		{
			if (!LeftArg.Match(testItem))
				return false;

			return RightArg.Match(testItem);
		}

		public override string ToString()
		{
			return string.Format("{0} & {1}", LeftArg, RightArg);
		}
	}
}
