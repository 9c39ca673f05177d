/*
 * Abstract base for test filters, whose Match decides whether a test item is selected. It
 * registers the concrete filter types so that XML and data contract serializers can handle them
 * polymorphically.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
	[XmlInclude(typeof(AndFilter))]
	[XmlInclude(typeof(OrFilter))]
	[XmlInclude(typeof(NotFilter))]
	[XmlInclude(typeof(TagFilter))]
	[XmlInclude(typeof(TagMatchFilter))]
	[XmlInclude(typeof(RemoteFilterItem))]
	[XmlInclude(typeof(TestPathFilter))]
	[XmlInclude(typeof(FastTestPathFilter))]
	[XmlInclude(typeof(MultipleOrFilter))]
	[KnownType("GetKnownTypes")]
	[Serializable]
	public abstract class FilterItem
	{
		public abstract bool Match(TestItem testItem);

		/// <summary>
		/// A null side means no constraint, so combining with null returns the other filter
		/// unchanged, and combining two nulls yields null.
		/// </summary>
		public static FilterItem Combine(FilterItem filter1, FilterItem filter2)
		{
			if (filter1 == null)
				return filter2;
			if (filter2 == null)
				return filter1;
			return new AndFilter(filter1, filter2);
		}

		public static Type[] GetKnownTypes()
		{
			return new[]
			{
				typeof(AndFilter),
				typeof(OrFilter),
				typeof(NotFilter),
				typeof(TagFilter),
				typeof(TagMatchFilter),
				typeof(RemoteFilterItem),
				typeof(TestPathFilter),
				typeof(MultipleOrFilter),
				typeof(FastTestPathFilter)
			};
		}
	}
}
