/*
 * Inverts a single child filter, matching exactly the test items the child rejects. ToString
 * renders it as an exclamation mark before the child.
 */
using System;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
	[Serializable]
	public class NotFilter : FilterItem
	{
		public FilterItem Arg;

		public NotFilter()
		{
		}

		public NotFilter(FilterItem arg)
		{
			Arg = arg;
		}

		public override bool Match(TestItem testItem)
		{
			return !Arg.Match(testItem);
		}

		public override string ToString()
		{
			return string.Format("!{0}", Arg);
		}
	}
}
