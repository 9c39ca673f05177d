/*
 * Records the source file and line a node was declared at.
 */
using System;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    [Serializable]
    public class NodeSource
    {
        public string SourceFile;
        public int SourceLine;
        public NodeSource(string sourceFile, int sourceLine)
        {
            SourceFile = sourceFile;
            SourceLine = sourceLine;
        }
    }
}
