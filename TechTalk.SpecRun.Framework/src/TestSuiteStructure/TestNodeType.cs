/*
 * Kinds of node in a test suite tree, numbered implicitly from Unknown at zero, so inserting a
 * member renumbers every later one.
 */
using System;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    [Serializable]
    public enum TestNodeType
    {
        Unknown,
        TestSuite,
        Target,
        TestAssembly,
        Feature,
        Scenario,
        ScenarioOutline,
        ScenarioOutlineExampleSet,
        ScenarioOutlineExample,
        TestClass,
        TestMethod,
        ParameterizedTest
    }
}
