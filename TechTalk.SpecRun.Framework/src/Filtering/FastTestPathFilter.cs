/*
 * Matches a test item by splitting its slash-separated Path into target, assembly, feature and
 * scenario titles, then comparing them with the titles in the item's parent chain. Every Match
 * call parses Path again and overwrites the four title properties, so those properties always hold
 * whatever the most recent parse produced.
 */
using System;
using System.Web;
using System.Xml.Serialization;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
	[Serializable]
	public class FastTestPathFilter : FilterItem, ITestPathFilter
	{
		[XmlText]
		public string Path { get; set; }
		public string Assembly { get; set; }
		public string Feature { get; set; }
		public string Scenario { get; set; }
		public string Target { get; set; }

		public override bool Match(TestItem testItem)
		{
			// A chunk such as "Feature:My%20Feature" splits on the colon into a key and a value.
			// Feature and scenario values are URL-decoded, and unknown keys are ignored.
			foreach (var chunk in Path.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries))
			{
				var parts = chunk.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
				switch (parts[0])
				{
					case "Target":
						Target = parts[1];
						break;
					case "TestAssembly":
						Assembly = parts[1];
						break;
					case "Feature":
						Feature = HttpUtility.UrlDecode(parts[1]);
						break;
					case "Scenario":
						Scenario = HttpUtility.UrlDecode(parts[1]);
						break;
				}
			}

			var parents = testItem.GetParentChain(true);

			bool assemblyMatch = false, featureMatch = false, scenarioMatch = false, targetMatch = false;

			foreach (var parent in parents)
			{
				// A target node also counts as a match when its title is the default target,
				// whatever Target holds.
				if (parent.Type == TestNodeType.Target && (parent.Title == Target || parent.Title == TestNode.DEFAULT_TARGET))
				{
					targetMatch = true;
    					continue;
    				}

				if (parent.Type == TestNodeType.TestAssembly && parent.Title == Assembly)
				{
					assemblyMatch = true;
				}
				else
				if (parent.Type == TestNodeType.Feature && parent.Title == Feature)
				{
					featureMatch = true;
				}
				else
				if (parent.Type == TestNodeType.Scenario && parent.Title == Scenario)
				{
					scenarioMatch = true;
				}
			}
			// All four must be found, so a chain with no matching node of any one of the four
			// kinds does not match.
			return targetMatch && assemblyMatch && featureMatch && scenarioMatch;
		}

		public override string ToString()
		{
			return "testpath:" + Path;
		}
	}
}
