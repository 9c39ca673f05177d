using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
	[Serializable]
	public class MultipleOrFilter : FilterItem
	{
		private readonly List<FilterItem> _filterItems;

		public MultipleOrFilter(List<FilterItem> filterItems)
		{
			_filterItems = filterItems;
		}

		public override bool Match(TestItem testItem)
		{
			if (testItem == null)
			{
				return false;
			}

			if (_filterItems == null)
			{
				return false;
			}

			bool hasMatch = false;
			// Items are matched in parallel, so every item's Match must be safe to call concurrently.
			// Break stops new items from starting, and any true result wins.
			Parallel.ForEach(_filterItems, new ParallelOptions(), (item, state) =>
			{
				if (item.Match(testItem))
				{
					hasMatch = true;
					state.Break();
				}
			});

			return hasMatch;
		}

		public override string ToString()
		{
			var itemString = new StringBuilder();
			// An empty list gives an empty string; items are joined with " | ". A null list
			// throws.
			if (_filterItems.Any())
			{
				itemString.Append(_filterItems.First());
				foreach (var arg in _filterItems.Skip(1))
				{
					itemString.Append(" | ");
					itemString.Append(arg);
				}
			}

			return itemString.ToString();
		}
	}
}
